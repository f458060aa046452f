// Stand-in for the NativeShare plugin: no share sheet; Share() logs what would be shared.
using UnityEngine;

public class NativeShare
{
    public string Subject { get; private set; }
    public string Title { get; private set; }
    public string Text { get; private set; }
    public string File { get; private set; }

    public NativeShare SetSubject(string subject) { Subject = subject; return this; }
    public NativeShare SetTitle(string title) { Title = title; return this; }
    public NativeShare SetText(string text) { Text = text; return this; }
    /// <summary>
    /// Only the last path is kept; the plugin shares every added file.
    /// </summary>
    public NativeShare AddFile(string filePath, string mime = null) { File = filePath; return this; }

    public void Share()
    {
        Debug.Log("NativeShare: subject \"" + Subject + "\", title \"" + Title + "\", text \"" + Text + "\", file " + File);
    }
}
