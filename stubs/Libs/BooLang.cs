// Stand-in for Boo.Lang's List<T>, a plain System.Collections.Generic.List<T>.
using System.Collections.Generic;

namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
        public List() { }

        public List(IEnumerable<T> collection) : base(collection) { }
    }
}
