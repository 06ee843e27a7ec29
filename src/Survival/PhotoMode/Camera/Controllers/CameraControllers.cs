/*
 * Int-backed camera controller kinds with a single member, Sphere, fixed at zero.
 */
namespace Survival.PhotoMode.Camera.Controllers
{
    public enum CameraControllers : int
    {
        Sphere = 0
    }
}
