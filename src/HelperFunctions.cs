/*
 * Generic wrappers around Unity's FindObjectsOfType that cast the returned array to T[]; the
 * single-object and existence helpers use the first match, or default(T) and false when none is
 * found.
 */
using UnityEngine;

public class HelperFunctions {
    public static T[] FindObjectsOfType<T>() {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
    }
    public static T FindObjectOfType<T>() {
        T[] objects = UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
        if (objects != null && objects.Length > 0) {
            return objects[0];
        }
        return default(T);
    }

    public static bool HasObjectOfType<T>() {
        T[] objects = UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
        if (objects != null && objects.Length > 0) {
            return true;
        }
        return false;
    }
}
