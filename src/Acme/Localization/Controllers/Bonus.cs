namespace Acme.Localization.Controllers
{
    /// <summary>
    /// A station bonus line: its localized text and value (the time coefficient).
    /// </summary>
    public class Bonus
    {
        public string Text { get; }
        public int Value { get; }

        public Bonus(string text, int value)
        {
            Text = text;
            Value = value;
        }
    }
}
