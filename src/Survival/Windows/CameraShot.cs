/*
 * Int-backed shot distances, with Far at zero and Close at one.
 */
namespace Survival.Windows
{
    public enum CameraShot : int
    {
        Far = 0,
        Close
    }
}
