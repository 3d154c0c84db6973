/*
 * Lazily creates one shared instance per subclass on the first Instance call by reflectively
 * invoking that subclass's non-public parameterless constructor.
 */
using System;
using System.Reflection;

public abstract class Singleton<T> where T : Singleton<T> {
    protected static T instance;

    protected Singleton() {}

    public static T Instance() {
        if (instance == null) {
            // Only non-public constructors are searched, so a subclass whose parameterless
            // constructor is public reaches the throw.
            ConstructorInfo[] constructorInfoArray = typeof (T).GetConstructors(BindingFlags.Instance
                                                                                | BindingFlags.NonPublic);
            ConstructorInfo ctor = Array.Find(constructorInfoArray, c1 => c1.GetParameters().Length == 0);

            if (ctor == null) {
                throw new Exception("Non-public ctor() not found!");
            }

            instance = ctor.Invoke(null) as T;
        }
        return instance;
    }
}
