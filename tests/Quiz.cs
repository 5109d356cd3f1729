/*
 * Shared test helpers: they write quiz files in each input form, run the program under Mono or
 * drive its main form in-process, and read the produced scenario back. A test usually writes a
 * file into a NewDir folder, hands it over with Start, Drop or OpenWithMenu, and then calls
 * AssertScenario. AssertScenario checks the folder named after the file. AssertScenario matches
 * scenario slot n against qs[n], so qs must be in the order the file holds. Text files are Shift
 * JIS (code page 932) with CRLF line ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Compiler.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One question of a test quiz: the first answer is the correct one.</summary>
public class Q
{
    /// <summary>
    /// Explanation is null when the question has none; Horizontal asks for the choices on one line.
    /// </summary>
    public string Genre, Text, Explanation;
    public string[] Answers;
    public bool Horizontal;

    public Q(string genre, string text, string explanation = null, bool horizontal = false)
    {
        Genre = genre; Text = text; Explanation = explanation; Horizontal = horizontal;
        // Example: 日本の首都はどこか gives 日本答1 through 日本答5; a text shorter than two characters throws
        // here.
        Answers = Enumerable.Range(1, 5).Select(i => text.Substring(0, 2) + "答" + i).ToArray();
    }
}

/// <summary>Writes quiz files, hands them to the program the three ways a user does, and reads back what it wrote.</summary>
public static class Quiz
{
    public static readonly Encoding Sjis = Encoding.GetEncoding(932);
    /// <summary>
    /// Under V1 the @ markup stays literal text, while V2 parses it (see RuleTests).
    /// </summary>
    public const string V1 = "5TX - Source file for 'GOTAKU' - 1.00";
    public const string V2 = "5TX - Source file for '5TQ2CW' - 2.00";

    /// <summary>
    /// Covers an explanation with horizontal choices, neither, and an explanation alone, across two
    /// genres with the first holding two questions.
    /// </summary>
    public static readonly Q[] Questions =
    {
        new Q("地理", "日本の首都はどこか", "東京は千代田区に都庁があった", true),
        new Q("地理", "富士山のある県は"),
        new Q("歴史", "鎌倉幕府を開いたのは", "一一九二年とされる"),
    };

    public static string NewDir()
    {
        // The N format GUID gives each call a fresh folder, so tests never share output.
        string dir = Path.Combine(Path.GetTempPath(), "quiz" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Write(string dir, string file, params string[] lines)
    {
        string path = Path.Combine(dir, file);
        // Every line ends with CRLF, the last one included.
        File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", Sjis);
        return path;
    }

    /// <summary>A version 2 .5tx: signature, two empty header lines, then each genre with its count and questions.</summary>
    public static string Write5tx(string dir, IList<Q> qs)
    {
        // GroupBy keeps genres in first-seen order; the file order equals qs only when each
        // genre's questions are adjacent, as in every caller here.
        var lines = new List<string> { V2, "", "" };
        foreach (var genre in qs.GroupBy(q => q.Genre))
        {
            lines.Add(genre.Key);
            lines.Add(genre.Count().ToString());
            foreach (var q in genre)
            {
                // Example: the third sample becomes @EE鎌倉幕府を開いたのは@EQ一一九二年とされる, and the first also
                // gets @HC in front.
                string text = (q.Horizontal ? "@HC" : "") + (q.Explanation != null ? "@EE" + q.Text + "@EQ" + q.Explanation : q.Text);
                lines.Add(text);
                lines.AddRange(q.Answers);
            }
        }
        return Write(dir, "quiz.5tx", lines.ToArray());
    }

    /// <summary>Version 2 genre files quiz.qt1, quiz.qt2 …: genre name, v2, then seven lines a question.</summary>
    public static string WriteQtn(string dir, IList<Q> qs)
    {
        int n = 0;
        foreach (var genre in qs.GroupBy(q => q.Genre))
        {
            // One file per genre, starting with its name and the v2 marker; a present explanation
            // is one extra line after the five answers.
            var lines = new List<string> { genre.Key, "v2" };
            foreach (var q in genre)
            {
                lines.Add((q.Horizontal ? "@HC" : "") + q.Text);
                lines.AddRange(q.Answers);
                if (q.Explanation != null) lines.Add(q.Explanation);
            }
            // The pre-increment numbers files from qt1; the samples give quiz.qt1 (地理, two
            // questions) and quiz.qt2 (歴史).
            Write(dir, "quiz.qt" + ++n, lines.ToArray());
        }
        // Only the first file is returned; RuleTests shows the reader picks up the other numbered
        // files itself.
        return Path.Combine(dir, "quiz.qt1");
    }

    /// <summary>Text XOR 0x80, padded with plain spaces.</summary>
    public static byte[] Xor(string text, int size)
    {
        // Only the text bytes are flipped, and the padding stays plain 0x20; "A" in 4 bytes gives
        // C1 20 20 20. Text longer than size throws.
        byte[] buf = Enumerable.Repeat((byte)0x20, size).ToArray();
        byte[] data = Sjis.GetBytes(text);
        for (int i = 0; i < data.Length; i++) buf[i] = (byte)(data[i] ^ 0x80);
        return buf;
    }

    /// <summary>A .5tq: eight 256-byte genre headers, then 256-byte questions.</summary>
    public static string Write5tq(string dir, IList<Q> qs)
    {
        var genres = qs.GroupBy(q => q.Genre).ToList();
        var bytes = new List<byte>();
        for (int i = 0; i < 8; i++)
        {
            // Headers past the genre count stay all zero.
            var header = new byte[256];
            if (i < genres.Count)
            {
                byte[] name = Sjis.GetBytes(genres[i].Key);
                // Sixteen spaces go down first, then the unflipped name over them, then the count
                // at offset 18 as a ushort in the machine's byte order.
                Xor("", 16).CopyTo(header, 0);
                name.CopyTo(header, 0);
                BitConverter.GetBytes((ushort)genres[i].Count()).CopyTo(header, 18);
            }
            bytes.AddRange(header);
        }
        foreach (var q in genres.SelectMany(g => g))
        {
            // 116 text bytes plus five 28-byte answers make each record 256 bytes; the samples
            // give 8×256 + 3×256 = 2816 bytes.
            bytes.AddRange(Xor(q.Text, 116));
            foreach (string a in q.Answers) bytes.AddRange(Xor(a, 28));
        }
        string path = Path.Combine(dir, "quiz.5tq");
        File.WriteAllBytes(path, bytes.ToArray());
        return path;
    }

    public static string Exe { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "5tq2cw.exe"); } }

    /// <summary>Starts the program as the README does, with MONO_IOMAP=all, an optional argument.</summary>
    public static Process Start(string argument = "")
    {
        // The argument is appended as is, so callers quote paths themselves.
        var psi = new ProcessStartInfo("mono", "\"" + Exe + "\" " + argument) { UseShellExecute = false };
        // MONO_IOMAP=all lets Mono resolve the Windows-style paths, such as jptx\ names, that the
        // program uses.
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        return Process.Start(psi);
    }

    public static void Xdotool(string args)
    {
        // timeout stops xdotool after 30 seconds, so a --sync search for a window that never
        // appears fails the Assert instead of hanging.
        var p = Process.Start(new ProcessStartInfo("timeout", "30 xdotool " + args) { UseShellExecute = false });
        p.WaitForExit();
        Assert.Equal(0, p.ExitCode);
    }

    /// <summary>Waits until the program has written Summary.wsm, then ends it (its last message box is modal).</summary>
    public static string WaitAndEnd(Process p, string quiz)
    {
        // The program writes its scenario into a folder named like the file without extension,
        // beside it.
        string folder = Path.Combine(Path.GetDirectoryName(quiz), Path.GetFileNameWithoutExtension(quiz));
        string summary = Path.Combine(folder, "Summary.wsm");
        try
        {
            // Polls every 200 ms for up to 300 tries, about 60 s, then waits one second more. If
            // Summary.wsm never appears, the folder is still returned and AssertScenario then
            // fails.
            for (int i = 0; i < 300 && !File.Exists(summary); i++) System.Threading.Thread.Sleep(200);
            System.Threading.Thread.Sleep(1000);
            return folder;
        }
        finally
        {
            // The kill runs on every path, including the normal return.
            p.Kill();
            p.WaitForExit();
        }
    }

    /// <summary>Opens the file through ファイル(F) › 開く(O), typing its path into the dialog.</summary>
    public static string OpenWithMenu(string quiz)
    {
        var p = Start();
        try
        {
            // The pauses give the window, the menu and the dialog time to appear before keys are
            // sent to them.
            Xdotool("search --sync --name ^5tq2cw$");
            System.Threading.Thread.Sleep(1000);
            Xdotool("search --name ^5tq2cw$ windowfocus key alt+f");
            System.Threading.Thread.Sleep(500);
            Xdotool("key o");
            // The file dialog is found by its title Open; the path is typed in and confirmed with
            // Return.
            Xdotool("search --sync --name ^Open$");
            System.Threading.Thread.Sleep(500);
            Xdotool("type --delay 20 " + quiz);
            Xdotool("key Return");
        }
        catch
        {
            // On any xdotool failure the process is killed before rethrowing; on success
            // WaitAndEnd ends it.
            p.Kill();
            p.WaitForExit();
            throw;
        }
        return WaitAndEnd(p, quiz);
    }

    /// <summary>Drops the file on a new window of the program; closes each message box it shows and counts them.</summary>
    public static int Drop(string path)
    {
        int boxes = 0;
        // The main form runs inside the test process, so no child process or xdotool is involved.
        using (var form = new Compiler.Compiler())
        using (var timer = new Timer { Interval = 100 })
        {
            form.Show();
            // Every 100 ms each open form other than the main one is closed and counted; a modal
            // box pumps messages, so the timer still ticks while Invoke is blocked inside the
            // handler.
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f != form) { boxes++; f.Close(); }
            };
            timer.Start();
            var data = new DataObject(DataFormats.FileDrop, new[] { path });
            // OnDragDrop is protected, so reflection calls it directly with a FileDrop holding one
            // path; it returns once the handler has finished.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All) });
        }
        // Handles messages still queued after the form and timer are disposed.
        Application.DoEvents();
        return boxes;
    }

    public static string Jptx(string folder, string file)
    {
        // CRLF becomes LF so checks can match lines with \n alone.
        return File.ReadAllText(Path.Combine(folder, "jptx", file), Sjis).Replace("\r\n", "\n");
    }

    static ContentData At(ContentData digits, int num)
    {
        // Hundreds and tens are child indexes, while the ones digit is found by Choice: 123 goes
        // Children[1], then Children[2], then the child whose Choice is 3.
        return digits.Children[num / 100].Children[num / 10 % 10].Children.Single(c => c.Choice == (num % 10).ToString());
    }

    /// <summary>Reads the written scenario back with the project's own classes and checks it against the quiz.</summary>
    public static void AssertScenario(string folder, IList<Q> qs)
    {
        // These bitmaps and the corr/miss texts must be present whatever the quiz holds.
        foreach (string b in new[] { "1", "2", "3", "4", "5", "IMAGE_ACTION6", "IMAGE_COMMAND1", "IMAGE_COMMAND6", "IMAGE_COMMAND9" })
            Assert.True(File.Exists(Path.Combine(folder, "bmp", b + ".bmp")), b);
        foreach (string j in new[] { "corr", "miss1", "miss2", "miss3", "miss4", "miss5" })
            Assert.True(File.Exists(Path.Combine(folder, "jptx", j + ".jptx")), j);
        // The scenario name quiz comes from the file name and appears in both the title text and
        // Summary.wsm.
        Assert.Contains("\nquiz\n", Jptx(folder, "title.jptx"));
        Assert.Equal("quiz", new SummaryData(Path.Combine(folder, "Summary.wsm")).ScenarioName);
        // Constructing the readers is the check: each must parse its .wid file.
        foreach (string w in new[] { "Area1", "Area2" }) new WidArea(Path.Combine(folder, w + ".wid"));
        foreach (string w in new[] { "Package5", "Package6" }) new WidPackage(Path.Combine(folder, w + ".wid"));

        int size = qs.Count;
        ContentData start = new WidPackage(Path.Combine(folder, "Package1.wid")).Events[0].Starts[0];
        // The hundreds-digit step lies four levels below Package1's first start.
        ContentData hundreds = start.Children[0].Children[0].Children[0].Children[0];
        Assert.Equal("100の位", hundreds.Data.StringData);
        for (int num = 0; num < 1000; num++)
        {
            ContentData c = At(hundreds, num);
            // Numbers cycle through the questions while a full cycle fits, and the rest go back to
            // the start. With 3 questions, 1000/3 = 333 and 3×333 = 999, so 0–998 hold num % 3
            // (998 → 2) and 999 holds start.Choice; with 25 questions every number maps.
            if (num < size * (1000 / size))
                Assert.Equal((uint)(num % size), c.Data.UInt * 100 + c.Children[0].Data.UInt * 10 + c.Children[0].Children[0].Data.UInt);
            else
                Assert.Equal(start.Choice, c.Data.StringData);
        }

        ContentData views = new WidPackage(Path.Combine(folder, "Package3.wid")).Events[0].Starts[0].Children.Single();
        ContentData answers = new WidPackage(Path.Combine(folder, "Package4.wid")).Events[0].Starts[0].Children.Single();
        // Package3 and Package4 must each hold exactly one leaf per question across their digit
        // levels.
        Assert.Equal(size, views.Children.Sum(t => t.Children.Sum(o => o.Children.Count)));
        Assert.Equal(size, answers.Children.Sum(t => t.Children.Sum(o => o.Children.Count)));
        for (int n = 0; n < size; n++)
        {
            Q q = qs[n];
            string sp = "sp" + n.ToString("D3");
            // Question n's view must show spNNN.jptx, for example sp002 for the third question.
            Assert.Contains(@"jptx\" + sp + ".jptx", ((ViewChangeContent)At(views, n).Data).Cells.Select(c => c.FileName));

            string text = Jptx(folder, sp + ".jptx");
            // Numbering restarts in each genre: 002 for the second 地理 sample and 001 for the 歴史
            // one.
            int inGenre = qs.Take(n).Count(o => o.Genre == q.Genre) + 1;
            Assert.Contains("\n" + q.Genre, text);
            Assert.Contains(" 問題 " + inGenre.ToString("D3") + "\n" + q.Text + "\n", text);
            // Each answer must appear exactly once as k.answer; five distinct positions make the
            // choices a permutation of 1–5.
            int[] positions = q.Answers.Select(a => Enumerable.Range(1, 5).Single(k => text.Contains(k + "." + a))).ToArray();
            Assert.Equal(5, positions.Distinct().Count());
            // For horizontal questions, choice 2 follows choice 1 on the same line after a space;
            // for vertical ones it must not.
            Assert.Equal(q.Horizontal, text.Contains("1." + q.Answers[positions.ToList().IndexOf(1)] + " 2."));

            ContentData branch = At(answers, n);
            Assert.Equal("選択肢", branch.Data.StringData);
            // corr is the zero-based position of the correct answer; shown third, it gives branch
            // Choice 2, and the Default branch shows miss3.jptx.
            int corr = positions[0] - 1;
            Assert.Equal(corr.ToString(), branch.Children[0].Choice);
            Assert.Contains(@"jptx\corr.jptx", ((ViewChangeContent)branch.Children[0].Data).Cells.Select(c => c.FileName));
            Assert.Equal("Default", branch.Children[1].Choice);
            Assert.Contains(@"jptx\miss" + (corr + 1) + ".jptx", ((ViewChangeContent)branch.Children[1].Data).Cells.Select(c => c.FileName));

            string exp = Path.Combine(folder, "jptx", sp + "_exp.jptx");
            // An _exp file exists exactly when the question has an explanation, and it then holds
            // the explanation on its own line.
            Assert.Equal(q.Explanation != null, File.Exists(exp));
            if (q.Explanation != null) Assert.Contains("\n" + q.Explanation + "\n", Jptx(folder, sp + "_exp.jptx"));
        }
    }
}
