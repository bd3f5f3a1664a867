using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

/// <summary>Writes small stand-in PST files and CSV files into a temporary folder of its own.</summary>
internal sealed class TestData : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "psttool-" + Guid.NewGuid().ToString("N"));

    public TestData()
    {
        Directory.CreateDirectory(Folder);
    }

    public string PathOf(string name)
    {
        return Path.Combine(Folder, name);
    }

    /// <summary>
    /// A stand-in PST file whose root holds the given folders; a folder is "Name:count" (count
    /// mail messages, one a day from 1 March 2024), "Name:count:IPF.Class" or
    /// "Name:count:FolderClass:MessageClass"; "Parent/Name" puts it in a new folder Parent. Messages
    /// are numbered "Name 1", "Name 2", ...; the second of each folder has an attachment.
    /// </summary>
    public string Pst(string name, params string[] folders)
    {
        StringBuilder xml = new StringBuilder("<pst displayName=\"" + name + "\"><folder name=\"Root\" id=\"root\">");
        foreach (string folder in folders)
        {
            string[] parts = folder.Split(':');
            string container = parts.Length > 2 ? parts[2] : "IPF.Note";
            string messageClass = parts.Length > 3 ? parts[3] : container == "IPF.Note" ? "IPM.Note" : "IPM." + container.Substring(4);
            string[] nesting = parts[0].Split('/');
            foreach (string part in nesting)
            {
                xml.Append("<folder name=\"" + part + "\" id=\"" + Guid.NewGuid().ToString("N") + "\" class=\"" + container + "\">");
            }
            for (int i = 1; i <= int.Parse(parts[1]); i++)
            {
                xml.Append(Message(parts[0] + " " + i, messageClass, new DateTime(2024, 3, 1).AddDays(i - 1), i == 2));
            }
            xml.Append(string.Concat(Enumerable.Repeat("</folder>", nesting.Length)));
        }
        xml.Append("</folder></pst>");
        string path = PathOf(name + ".pst");
        File.WriteAllText(path, xml.ToString());
        return path;
    }

    /// <summary>A CSV file of the given lines, as ExchangeExportForm reads it.</summary>
    public string Csv(string name, params string[] lines)
    {
        string path = PathOf(name);
        File.WriteAllLines(path, lines);
        return path;
    }

    private static string Message(string subject, string messageClass, DateTime date, bool attachment)
    {
        string s = SecurityElement.Escape(subject);
        return "<message id=\"" + Guid.NewGuid().ToString("N") + "\" class=\"" + messageClass + "\" subject=\"" + s +
               "\" senderName=\"Alice\" senderEmail=\"alice@example.com\" deliveryTime=\"" + date.ToString("s") + "\" flags=\"1\">" +
               "<to name=\"Bob\" email=\"bob@example.com\" /><prop name=\"DisplayName\">" + s + "</prop>" +
               "<prop name=\"StartDate\">" + date.ToString("s") + "</prop><prop name=\"EndDate\">" + date.AddHours(1).ToString("s") + "</prop>" +
               "<body>Body of " + s + "</body>" + (attachment ? "<attachment name=\"a.txt\">YQ==</attachment>" : "") + "</message>";
    }

    public void Dispose()
    {
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}
