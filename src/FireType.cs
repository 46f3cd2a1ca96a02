/// <summary>
/// Two shared instances serve as the fire kinds, and callers compare them by reference identity.
/// </summary>
public class FireType
{
    public static readonly FireType Normal = new FireType();
    public static readonly FireType Generator = new FireType();
}
