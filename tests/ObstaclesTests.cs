using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ObstaclesTests : World
{
    // One spawn per 0.05 s from scene start, each placed beyond the last, named by kind and count, 61 at most.
    [Fact]
    public void GeneratorSpawnsNamedObstaclesAheadUpToItsCap()
    {
        RunnerScene.Open();
        Run(1f);

        var spawned = Obstacles();
        Assert.Equal(21, spawned.Length);
        Assert.All(spawned, o => Assert.Matches(new Regex(@"^Obstacle (Mini|Normal|Big|Moving)\d+$"), o.name));
        var z = spawned.OrderBy(o => int.Parse(Regex.Match(o.name, @"\d+").Value)).Select(o => o.transform.position.z).ToList();
        Assert.Equal(14f, z[0]);
        Assert.All(z.Zip(z.Skip(1)), p => Assert.Contains(p.Second - p.First, new[] { 4f, 8f }));
        Assert.All(spawned, o => Assert.InRange(o.transform.position.x, -3f, 3f));

        // While the kart waits nothing is removed, so the spawns stop at 61 live obstacles.
        Run(4f);
        Assert.Equal(61, Obstacles().Length);
    }
}
