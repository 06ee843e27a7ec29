namespace Quests.Views
{
    /// <summary>
    /// The region quest lines; the game keeps nothing of them yet.
    /// </summary>
    public class RegionQuestLineManager
    {
        public void Load()
        {
        }
    }
}
