// Stand-in for the NativeShare plug-in: no share sheet; it prints what would be shared.
public class NativeShare
{
    string subject, text, file;

    public NativeShare AddFile(string filePath) { file = filePath; return this; }
    public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public void Share() => Console.WriteLine($"share: {subject} | {text} | {file}");
}
