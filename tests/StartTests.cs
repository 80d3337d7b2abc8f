using Xunit;

/// <summary>The program's start: the trial gate, then launcher to home.</summary>
public class StartTests
{
    [Fact]
    public void TrialGate_ShowsItsMessageAndLoadsNothingElse()
    {
        using var run = new GameRun();
        string screen = run.Play(0, "device", "wait 3", "show");
        Assert.Contains("trial period", screen);
        Assert.DoesNotContain("Loading", screen);
    }
}
