using System.IO;
using System.Linq;
using Xunit;

/// <summary>One test a job of the program, each through the program as a user runs it.</summary>
public class JobTests
{
    [Fact]
    public void Start_OpensTheWindow()
    {
        var p = Quiz.Start();
        try
        {
            Quiz.Xdotool("search --sync --name ^5tq2cw$");
            Assert.False(p.HasExited);
        }
        finally
        {
            p.Kill();
            p.WaitForExit();
        }
    }

    [Fact]
    public void Convert5tq_GivenAsTheArgument()
    {
        var qs = Quiz.Questions.Select(q => new Q(q.Genre, q.Text)).ToList();
        string quiz = Quiz.Write5tq(Quiz.NewDir(), qs);
        Quiz.AssertScenario(Quiz.WaitAndEnd(Quiz.Start("\"" + quiz + "\""), quiz), qs);
    }

    [Fact]
    public void Convert5tx_DroppedOnTheWindow()
    {
        string quiz = Quiz.Write5tx(Quiz.NewDir(), Quiz.Questions);
        Assert.Equal(1, Quiz.Drop(quiz));
        Quiz.AssertScenario(Path.Combine(Path.GetDirectoryName(quiz), "quiz"), Quiz.Questions);
    }

    [Fact]
    public void ConvertQtn_OpenedFromTheFileMenu()
    {
        string quiz = Quiz.WriteQtn(Quiz.NewDir(), Quiz.Questions);
        Quiz.AssertScenario(Quiz.OpenWithMenu(quiz), Quiz.Questions);
    }

    [Fact]
    public void RefusesBadInput_WithoutWritingAScenario()
    {
        string dir = Quiz.NewDir();
        Assert.Equal(1, Quiz.Drop(Quiz.Write(dir, "quiz.txt", Quiz.V2)));
        Assert.False(Directory.Exists(Path.Combine(dir, "quiz")));

        Assert.Equal(1, Quiz.Drop(Quiz.Write(dir, "empty.5tx", Quiz.V2)));
        Assert.False(File.Exists(Path.Combine(dir, "empty", "Summary.wsm")));

        var lines = new[] { Quiz.V2, "", "", "多数", "1000" }.Concat(Enumerable.Range(0, 1000).SelectMany(i => new[] { "問" + i, "a", "b", "c", "d", "e" }));
        Assert.Equal(1, Quiz.Drop(Quiz.Write(dir, "many.5tx", lines.ToArray())));
        Assert.False(File.Exists(Path.Combine(dir, "many", "Summary.wsm")));
    }
}
