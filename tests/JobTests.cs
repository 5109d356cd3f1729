/*
 * Runs the converter end to end under Mono. The tests start the real program and give it quiz
 * files three ways: as a command-line argument, by a drop on its main form inside the test
 * process, and through the File menu. Quiz.AssertScenario then checks the folder the program
 * wrote. Every test that starts a process kills it or waits for it to exit before returning. The
 * error cases count the message boxes shown and check that no scenario output remains.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>One test a job of the program, each through the program as a user runs it.</summary>
public class JobTests
{
    [Fact]
    public void Start_OpensTheWindow()
    {
        // Start with no argument only opens the main window; xdotool waits for a window titled
        // exactly 5tq2cw.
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
        // Write5tq stores only genre, text and answers, so the expected questions drop
        // explanations and the horizontal flag.
        var qs = Quiz.Questions.Select(q => new Q(q.Genre, q.Text)).ToList();
        string quiz = Quiz.Write5tq(Quiz.NewDir(), qs);
        Quiz.AssertScenario(Quiz.WaitAndEnd(Quiz.Start("\"" + quiz + "\""), quiz), qs);
    }

    [Fact]
    public void Convert5tx_DroppedOnTheWindow()
    {
        string quiz = Quiz.Write5tx(Quiz.NewDir(), Quiz.Questions);
        // A successful drop shows exactly one message box, and the scenario lands beside the file
        // in a folder named after it.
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
        // Each refused input must show exactly one box and write no scenario: a .txt extension, a
        // .5tx holding only its signature, and one genre of 1000 questions.
        Assert.Equal(1, Quiz.Drop(Quiz.Write(dir, "quiz.txt", Quiz.V2)));
        Assert.False(Directory.Exists(Path.Combine(dir, "quiz")));

        Assert.Equal(1, Quiz.Drop(Quiz.Write(dir, "empty.5tx", Quiz.V2)));
        Assert.False(File.Exists(Path.Combine(dir, "empty", "Summary.wsm")));

        var lines = new[] { Quiz.V2, "", "", "多数", "1000" }.Concat(Enumerable.Range(0, 1000).SelectMany(i => new[] { "問" + i, "a", "b", "c", "d", "e" }));
        Assert.Equal(1, Quiz.Drop(Quiz.Write(dir, "many.5tx", lines.ToArray())));
        Assert.False(File.Exists(Path.Combine(dir, "many", "Summary.wsm")));

        // A read fault after two good questions ends the program, so it runs as its own process.
        var answers = new[] { "a", "b", "c", "d", "e" };
        // The third question has @EE with no @EQ, which the reader rejects (see RuleTests), after
        // two valid questions.
        var half = new[] { Quiz.V2, "", "", "一般", "3", "問0" }.Concat(answers).Concat(new[] { "問1" }).Concat(answers).Concat(new[] { "@EE解説のない問題" }).Concat(answers);
        var p = Quiz.Start("\"" + Quiz.Write(dir, "half.5tx", half.ToArray()) + "\"");
        try
        {
            // The program is expected to show a window titled OK; clicking inside it lets the
            // process end, and it gets ten seconds to do so.
            Quiz.Xdotool("search --sync --onlyvisible --name ^OK$ mousemove --window %1 5 5 click 1");
            p.WaitForExit(10000);
        }
        finally
        {
            if (!p.HasExited) p.Kill();
            p.WaitForExit();
        }
        // GetFiles throws if the half folder does not exist, so the folder must exist yet hold no
        // file at any depth.
        Assert.Empty(Directory.GetFiles(Path.Combine(dir, "half"), "*", SearchOption.AllDirectories));
    }

    [Fact]
    public void Convert_ShufflesTheChoicesOfEachQuestionOnItsOwn()
    {
        // Q builds answers from the first two characters, so all 25 questions share the same
        // answer strings and only the shuffled order tells them apart.
        var qs = Enumerable.Range(0, 25).Select(i => new Q("一般", "問題" + i)).ToList();
        string quiz = Quiz.Write5tx(Quiz.NewDir(), qs);
        Assert.Equal(1, Quiz.Drop(quiz));
        string folder = Path.Combine(Path.GetDirectoryName(quiz), "quiz");
        var positions = qs.Select((q, n) =>
        {
            string text = Quiz.Jptx(folder, "sp" + n.ToString("D3") + ".jptx");
            return Enumerable.Range(1, 5).Single(k => text.Contains(k + "." + q.Answers[0]));
        }).ToList();
        // Every run of 11 consecutive questions must place the correct answer at more than one
        // position; with 25 questions the runs start at sp000 through sp014.
        for (int n = 0; n + 10 < positions.Count; n++)
            Assert.True(positions.Skip(n).Take(11).Distinct().Count() > 1, "the correct answer stands at one position for 11 questions from sp" + n.ToString("D3"));
    }
}
