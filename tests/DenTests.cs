using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class DenTests : GameTest
{
    readonly ITestOutputHelper output;
    public DenTests(ITestOutputHelper o) { output = o; }

    [Fact]
    public void Scratch()
    {
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.Save();
        Play();
        Do("send Canvas/Quest/Quit Click", "axis Horizontal 1", "wait 1.29", "axis Horizontal 0", "axis Vertical 1", "wait 2.5", "axis Vertical 0");
        var p = GameObject.FindWithTag("Player");
        output.WriteLine(p.transform.position + " " + p.transform.eulerAngles);
        Do("show");
        foreach (var l in Log) output.WriteLine(l);
    }
}
