/*
 * Checks the reading and writing classes directly, without starting the program. The tests cover
 * GotakuFile parsing of .5tx and qtN sources, genre lookups by question index, the XOR string
 * reader, and Shift JIS string round trips. They also check byte-exact round trips of the data
 * classes, including the embedded Package, Area and Summary resources. Input files are built with
 * Quiz.Write in fresh temp folders.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Resources;
using Compiler.Data;
using Xunit;

/// <summary>The reading rules and file forms that the conversions rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// The file type is fixed at construction; Read throws IOException on input it rejects, which
    /// the tests below rely on.
    /// </summary>
    static GotakuFile Read(string path, GotakuFile.ReadFileType type)
    {
        var file = new GotakuFile(type);
        file.Read(path);
        return file;
    }

    static GotakuFile Read5tx(params string[] lines)
    {
        return Read(Quiz.Write(Quiz.NewDir(), "q.5tx", lines), GotakuFile.ReadFileType.GOTAKU_5TX);
    }

    /// <summary>
    /// One question with horizontal choices and an explanation in v2 markup; tests append it after
    /// their own headers.
    /// </summary>
    static readonly string[] Question = { "@HC@EE問@EQ解説", "a", "b", "c", "d", "e" };

    [Fact]
    public void FiveTx_SignatureDecidesTheVersion()
    {
        // Under the V1 signature the markup stays part of the question text.
        var v1 = Read5tx(new[] { Quiz.V1, "", "", "G", "1" }.Concat(Question).ToArray()).QuizDatas.Single();
        Assert.Equal("@HC@EE問@EQ解説", v1.Question);
        Assert.False(v1.IsHorizontalChoice);
        Assert.Null(v1.Expression);

        var v2 = Read5tx(new[] { Quiz.V2, "", "", "G", "1" }.Concat(Question).ToArray()).QuizDatas.Single();
        Assert.Equal("問", v2.Question);
        Assert.True(v2.IsHorizontalChoice);
        Assert.Equal("解説", v2.Expression);
        Assert.Equal(new[] { "a", "b", "c", "d", "e" }, v2.Answer);

        // An unknown version, @EE without @EQ, and a second @EQ each make reading throw
        // IOException.
        Assert.Throws<IOException>(() => Read5tx("5TX - Source file for 'GOTAKU' - 3.00"));
        Assert.Throws<IOException>(() => Read5tx(Quiz.V2, "", "", "G", "1", "@EE問だけ", "a", "b", "c", "d", "e"));
        Assert.Throws<IOException>(() => Read5tx(Quiz.V2, "", "", "G", "1", "@EE問@EQ一@EQ二", "a", "b", "c", "d", "e"));
    }

    [Fact]
    public void FiveTx_HeaderLinesAndCounts()
    {
        // Two single-byte header lines (the second a player file): genres start at line 3; a count that is no number gives none.
        var withPlayer = Read5tx(new[] { Quiz.V2, "title", "PLAYER.5TD", "G1", "x", "G2", "1" }.Concat(Question).ToArray());
        // Since G1 counts as zero questions, question 0 belongs to G2 at index 0.
        Assert.Equal("G2", withPlayer.GetGenreName(0));
        Assert.Equal(0, withPlayer.GetGenreIndex(0));

        // A line 1 with double-byte text is not a header line: the genres start at line 2.
        var japaneseTitle = Read5tx(new[] { Quiz.V2, "表題", "G1", "1" }.Concat(Question).ToArray());
        Assert.Equal("G1", japaneseTitle.GetGenreName(0));

        // A question cut short by the end of the file is not read.
        Assert.Empty(Read5tx(Quiz.V2, "", "", "G", "2", "問", "a", "b", "c", "d").QuizDatas);
    }

    [Fact]
    public void QtN_GenreFiles()
    {
        string dir = Quiz.NewDir();
        // Lines starting with / are skipped; a v1 file reads no explanation, so the trailing line
        // is left over and Expression stays null.
        Quiz.Write(dir, "q.qt1", "/ comment", "G1", "v1", "問1", "a", "b", "/ comment", "c", "d", "e", "unused");
        Quiz.Write(dir, "q.qt3", "G3", "v1", "問3", "a", "b", "c", "d", "e");
        // Opening q.qt3 still reads q.qt1 first; the absent q.qt2 does not stop it, and G3 becomes
        // genre 1.
        var file = Read(Path.Combine(dir, "q.qt3"), GotakuFile.ReadFileType.GOTAKU_QTN);
        Assert.Equal(new[] { "問1", "問3" }, file.QuizDatas.Select(q => q.Question));
        Assert.Equal(new[] { "a", "b", "c", "d", "e" }, file.QuizDatas[0].Answer);
        Assert.Null(file.QuizDatas[0].Expression);
        Assert.Equal("G3", file.GetGenreName(1));

        // Once a v2 q.qt2 joins the v1 files, reading the set throws IOException.
        Quiz.Write(dir, "q.qt2", "G2", "v2", "問2", "a", "b", "c", "d", "e");
        Assert.Throws<IOException>(() => Read(Path.Combine(dir, "q.qt1"), GotakuFile.ReadFileType.GOTAKU_QTN));
    }

    [Fact]
    public void GenreNameAndIndex_CountAcrossGenres()
    {
        var file = Read5tx(new[] { Quiz.V2, "", "", "G1", "1" }.Concat(Question).Concat(new[] { "G2", "2" }).Concat(Question).Concat(Question).ToArray());
        // Index 3 lies past the last question and gives an empty name and -1.
        Assert.Equal(new[] { "G1", "G2", "G2", "" }, Enumerable.Range(0, 4).Select(file.GetGenreName));
        Assert.Equal(new[] { 0, 0, 1, -1 }, Enumerable.Range(0, 4).Select(file.GetGenreIndex));
    }

    static ShiftJisReader Reader(byte[] bytes)
    {
        return new ShiftJisReader(new MemoryStream(bytes));
    }

    [Fact]
    public void ReadXorCharString_DecodesTheTextAndRejectsInvalidBytes()
    {
        // 問題ｱA takes 6 of the 12 bytes (two double-byte characters, a half-width kana and A); the
        // six padding spaces are dropped on reading.
        Assert.Equal("問題ｱA", Reader(Quiz.Xor("問題ｱA", 12)).ReadXorCharString(12));
        Assert.Equal("", Reader(Quiz.Xor("", 4)).ReadXorCharString(4));
        // A plain space before the flipped text, and a request for more bytes than the stream
        // holds, both throw EndOfStreamException.
        Assert.Throws<EndOfStreamException>(() => Reader(new byte[] { 0x20, 0x41 ^ 0x80 }).ReadXorCharString(2));
        Assert.Throws<EndOfStreamException>(() => Reader(Quiz.Xor("A", 4)).ReadXorCharString(5));
    }

    [Fact]
    public void ShiftJisStrings_RoundTripInEachForm()
    {
        var stream = new MemoryStream();
        var w = new ShiftJisWriter(stream);
        w.Write("問題");
        // Nulls read back as "" and a null collection as an empty one. Each value must be read
        // with its matching method, in the order it was written.
        w.Write((string)null);
        w.WriteCRLF("改行\r\nあり");
        w.WriteCRLF(null);
        w.Write(new StringCollection { "一", "" });
        w.Write((StringCollection)null);
        w.Flush();

        var r = Reader(stream.ToArray());
        Assert.Equal("問題", r.ReadString());
        Assert.Equal("", r.ReadString());
        Assert.Equal("改行\r\nあり", r.ReadStringCRLF());
        Assert.Equal("", r.ReadStringCRLF());
        Assert.Equal(new[] { "一", "" }, r.ReadStringCollection().Cast<string>());
        Assert.Empty(r.ReadStringCollection());
        Assert.True(r.IsEOF());
    }

    static byte[] Bytes(FileIO data)
    {
        var stream = new MemoryStream();
        // Serializes any data class into memory so the tests can compare byte arrays.
        using (var w = new ShiftJisWriter(stream)) data.Write(w);
        return stream.ToArray();
    }

    static byte[] Resource(string name)
    {
        // Raw byte resources embedded in the program's assembly.
        return (byte[])new ResourceManager("Compiler.Properties.Resources", typeof(Compiler.Compiler).Assembly).GetObject(name);
    }

    [Fact]
    public void DataFiles_RoundTrip()
    {
        // A ViewChange node with one cell and a SetStep child must give the same bytes after a
        // write, read and write.
        var content = new ContentData { Kind = (byte)ContentType.ViewChange, Version = 5, Choice = "枝", Data = new ViewChangeContent() };
        ((ViewChangeContent)content.Data).Cells.Add(new CellData { Version = 4, FileName = @"jptx\a.jptx", Width = 542, Height = 420, Visible = true });
        content.Children.Add(new ContentData { Kind = (byte)ContentType.SetStep, Version = 4, Data = new BaseContent(ContentType.SetStep) { StringData = "選択肢", UInt = 3 } });
        var read = new ContentData();
        read.Read(Bytes(content));
        Assert.Equal(Bytes(content), Bytes(read));
        Assert.Equal(5u, read.Version);
        Assert.Equal(3u, read.Children[0].Data.UInt);

        // Each embedded package must survive a read–write cycle byte for byte and name its first
        // start, the value AssertScenario expects for leftover numbers.
        foreach (string name in new[] { "Package1", "Package3", "Package4", "Package5", "Package6" })
        {
            byte[] bytes = Resource(name);
            var package = new WidPackage();
            package.Read(bytes);
            Assert.Equal(bytes, Bytes(package));
            Assert.NotEqual("", package.Events[0].Starts[0].Choice);
        }

        byte[] area1 = Resource("Area1");
        var area = new WidArea();
        area.Read(area1);
        Assert.Equal(area1, Bytes(area));
        // Area1 holds six menus.
        Assert.Equal(6, area.Menus.Count);

        byte[] full = Resource("Summary");
        var summary = new SummaryData();
        summary.Read(full);
        Assert.Equal(full, Bytes(summary));
        // The step names match the digit levels and the 選択肢 branch that AssertScenario walks.
        Assert.Equal(new[] { "100の位", "10の位", "1の位", "選択肢" }, summary.Steps.Select(s => s.StepName));

        // Without the difficulty pair the summary still reads, and is written back with it.
        summary = new SummaryData();
        // Cutting the last 8 bytes removes that pair.
        summary.Read(full.Take(full.Length - 8).ToArray());
        Assert.Equal(full, Bytes(summary));
    }
}
