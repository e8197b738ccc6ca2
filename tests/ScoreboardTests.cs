using System.Linq;
using Planes.Game;
using Planes.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreboardTests : World
{
    readonly ScoreboardController scoreboard;

    public ScoreboardTests()
    {
        ScoreboardScene.Open();
        scoreboard = Object.FindObjectOfType<ScoreboardController>();
        scoreboard.EnableScoreboard();
        Run(0.1f);
    }

    static string[] Names() => ScoreboardScene.Slots().Select(s => s.name).ToArray();

    // The five furthest by z, ranked from 1, each player keeping one descriptor; the local player
    // outside them is added under its own rank.
    [Fact]
    public void RankingListsTheFiveFurthestAndTheLocalPlayerUnderItsOwnRank()
    {
        var ranking = Object.FindObjectOfType<RankingController>();
        var players = ranking.PlayersToDisplayInScoreboard;
        Assert.Equal(new[] { "Ace", "Baron", "Comet", "Dart", "You" }, Enumerable.Range(1, 5).Select(r => players[r].playerData.Username));
        Assert.False(players[5].isBot);
        Assert.True(players[1].isBot);
        var you = players[5];

        ScoreboardScene.Fly("You", 10f);
        Run(0.025f);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 7 }, players.Keys.OrderBy(k => k));
        Assert.Same(you, players[7]);
    }

    // One slot per ranked player, 37.5 apart by rank, the three medal backgrounds, fade-in by bot or player.
    [Fact]
    public void ScoreboardShowsOneSlotPerRankedPlayer()
    {
        var slots = ScoreboardScene.Slots();
        Assert.Equal(new[] { "Ace", "Baron", "Comet", "Dart", "You" }, Names());
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, slots.Select(s => s.rank));
        Assert.Equal(new[] { 0f, -37.5f, -75f, -112.5f, -150f }, slots.Select(s => s.y));
        Assert.Equal(new[] { "gold", "silver", "bronze", "plain", "plain" }, slots.Select(s => s.background));
        Assert.Equal("SlotFadeInAnimation", slots[0].clip);
        Assert.Equal("SlotFadeInAnimationPlayer", slots[4].clip);
        Assert.Equal("You", Find<Text>("label").text);

        // A new descriptor for a player who has a slot keeps that slot: no fade, no second slot.
        var ranking = Object.FindObjectOfType<RankingController>();
        ranking.gameObject.SetActive(false);
        ranking.PlayersToDisplayInScoreboard[1] = PlayerDescriptor.GetForBot(GameObject.Find("Ace"));
        Run(0.1f);
        Assert.Equal(new[] { "Ace", "Baron", "Comet", "Dart", "You" }, Names());
        Assert.Equal("SlotFadeInAnimation", ScoreboardScene.Slots()[0].clip);
    }

    [Fact]
    public void LocalPlayerRankedAboveFiveTakesTheSixthPlace()
    {
        ScoreboardScene.Fly("You", 10f);
        Run(1.5f);
        var you = ScoreboardScene.Slots().Last();
        Assert.Equal(("7", "You", -187.5f, "plain"), (you.rank, you.name, you.y, you.background));
        Assert.Equal(6, ScoreboardScene.Slots().Length);
    }

    // A rank change moves the slot to its new place and gives it the new rank's label and background.
    [Fact]
    public void RankChangeMovesTheSlot()
    {
        ScoreboardScene.Fly("Comet", 95f);
        Run(0.1f);
        var comet = ScoreboardScene.Slots().Single(s => s.name == "Comet");
        Assert.InRange(comet.y, -74f, -38f);
        Assert.Equal(("2", "silver"), (comet.rank, comet.background));
        Run(1.5f);
        Assert.Equal(new[] { "Ace", "Comet", "Baron", "Dart", "You" }, Names());
        Assert.Equal(-37.5f, ScoreboardScene.Slots()[1].y);
    }

    // A player who drops out has its slot fade away, then removed.
    [Fact]
    public void DroppedPlayersSlotFadesAwayAndIsRemoved()
    {
        ScoreboardScene.Fly("Ace", 0f);
        Run(0.1f);
        Assert.Equal("SlotFadeAwayAnimation", ScoreboardScene.Slots().Single(s => s.name == "Ace").clip);
        Run(0.5f);
        Assert.DoesNotContain("Ace", Names());
        Assert.Equal(5, Names().Length);
    }

    [Fact]
    public void DisableScoreboardRemovesEverySlot()
    {
        scoreboard.DisableScoreboard();
        Assert.Empty(ScoreboardScene.Slots());
        Run(0.5f);
        Assert.Empty(ScoreboardScene.Slots());
    }
}
