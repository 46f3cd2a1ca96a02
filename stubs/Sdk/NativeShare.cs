// Stand-in for the NativeShare plugin: the share sheet is logged.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    string subject = string.Empty, text = string.Empty, title = string.Empty;
    readonly List<string> files = new List<string>();

    public NativeShare SetSubject(string subject) { this.subject = subject ?? string.Empty; return this; }
    public NativeShare SetText(string text) { this.text = text ?? string.Empty; return this; }
    public NativeShare SetTitle(string title) { this.title = title ?? string.Empty; return this; }
    public NativeShare AddFile(string filePath, string mime = null) { files.Add(filePath); return this; }

    public void Share()
    {
        Debug.Log("NativeShare [" + title + "] " + subject + (subject.Length > 0 ? " " : "") + text + (files.Count > 0 ? " files: " + string.Join(", ", files) : ""));
    }
}
