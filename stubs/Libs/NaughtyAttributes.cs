// Stand-in for the NaughtyAttributes inspector library (imported by the game, no type of it used).
namespace NaughtyAttributes
{
    /// <summary>Gives the imported namespace a type.</summary>
    public class ButtonAttribute : System.Attribute { }
}
