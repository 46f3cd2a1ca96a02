// Stand-in for the NativeShare plugin: the share sheet is logged.
using UnityEngine;

public class NativeShare
{
    string text = string.Empty, title = string.Empty;

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public NativeShare SetTitle(string title)
    {
        this.title = title;
        return this;
    }

    public void Share()
    {
        Debug.Log("NativeShare [" + title + "] " + text);
    }
}
