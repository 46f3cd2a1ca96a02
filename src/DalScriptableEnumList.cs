/*
 * Defines an empty attribute and an abstract component holding a public array of T assets.
 */
using UnityEngine;

public class ShowInInspector: System.Attribute
{
}

public abstract class DalScriptableEnumList<T> : MonoBehaviour where T: ScriptableObject
{
    public T[] values;
}
