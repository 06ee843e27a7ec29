// Stand-in for Boo.Lang's List<T>, a plain System.Collections.Generic.List<T>.
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T> { }
}
