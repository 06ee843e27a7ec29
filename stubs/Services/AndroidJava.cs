// Stand-in for Unity's Android Java bridge: no Java runtime here, so each call is written to the log;
// calls on the local-push plug-in go to StandIns.PushPlugin.
using StandIns;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string _className;

        /// <summary>A reference to the class itself (AndroidJavaClass): nothing is constructed.</summary>
        protected AndroidJavaObject(string className)
        {
            _className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log($"[native] {_className}.{methodName}({string.Join(", ", args)})");
            if (_className == PushPlugin.ClassName) PushPlugin.Call(methodName, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
