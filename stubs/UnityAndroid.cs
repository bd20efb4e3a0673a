// Stand-in for Unity's AndroidJavaClass and AndroidJavaObject: calls go by member name to PhoneApp, the app's Java side.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) { return (T)PhoneApp.Invoke(className, fieldName, null); }
        public void Call(string methodName, params object[] args) { PhoneApp.Invoke(className, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { PhoneApp.Invoke(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)PhoneApp.Invoke(className, methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Any class name is accepted here; Unity looks the class up through JNI and throws when it
        /// is missing.
        /// </summary>
        public AndroidJavaClass(string className) : base(className) { }
    }
}
