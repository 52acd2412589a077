/*
 * Tests game rules against the global singletons: hero and team ranks from XP, binary save records
 * read back at versions 5 and 4, challenges fed through the message system, an achievement's
 * progress, level awards, and a bug-report post to a local HTTP listener. Most tests first call
 * GlobalSettings.LoadAll, so each starts from freshly loaded settings before it overwrites
 * anything. Tests that replace shared state (the stage list, the player list, the webhook address)
 * put it back in finally blocks, so a failed assertion does not leak into later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Paris.Engine;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Engine.Stages;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.System.Achievements;
using Paris.Game.System.Challenges;
using Xunit;

namespace Paris.Tests
{
    /// <summary>Game data, rules, save records, challenges, achievements and bug reports.</summary>
    public class DataTests
    {
        private static GameSettings SettingsWithRanks()
        {
            // LoadAll must run before HeroRanks is assigned, or the load would replace the ranks
            // set below.
            GlobalSettings.LoadAll();
            CharacterManager.Singleton.Characters.Clear();
            // Three ranks at 100, 300 and 600 XP. Two of them give ExtraHP and one gives
            // FocusUpgrade, so the reward counts below can tell ranks apart.
            GameSettings.Singleton.HeroRanks = new List<HeroRank>
            {
                new HeroRank { XPRequirement = 100, Reward = HeroRank.RankReward.ExtraHP },
                new HeroRank { XPRequirement = 300, Reward = HeroRank.RankReward.FocusUpgrade },
                new HeroRank { XPRequirement = 600, Reward = HeroRank.RankReward.ExtraHP },
            };
            return GameSettings.Singleton;
        }

        [Fact]
        public void XPIsClampedToTheLastRankAndGivesTheRankAndItsRewards()
        {
            GameSettings settings = SettingsWithRanks();
            var hero = new HeroInfo();

            // 7000 is past the last requirement of 600, so the test expects TotalXP to clamp to
            // 600. That gives rank 3 and counts both ExtraHP ranks, at 100 and 600.
            hero.TotalXP = 7000;
            Assert.Equal(600, hero.TotalXP);
            Assert.Equal(3, hero.GetCurrentRank());
            Assert.Equal(2, hero.GetRankRewardCount(HeroRank.RankReward.ExtraHP));

            // 299 reaches 100 but not 300, so this is rank 1, and the FocusUpgrade of rank 2 is
            // not counted yet.
            hero.TotalXP = 299;
            Assert.Equal(1, hero.GetCurrentRank());
            Assert.Equal(0, hero.GetRankRewardCount(HeroRank.RankReward.FocusUpgrade));

            // A negative value clamps to 0, which is below the first requirement and so gives rank
            // 0.
            hero.TotalXP = -10;
            Assert.Equal(0, hero.TotalXP);
            Assert.Equal(0, hero.GetCurrentRank());

            // Team ranks at 100, 200 and 400. With 250 XP the first two are reached: rank 2, one
            // CosmicCube from 100 and the Palette from 200. The CosmicCube at 400 is not counted.
            settings.TeamRanks = new List<TeamRank>
            {
                new TeamRank { XPRequirement = 100, Reward = TeamRank.TeamRankReward.CosmicCube },
                new TeamRank { XPRequirement = 200, Reward = TeamRank.TeamRankReward.Palette },
                new TeamRank { XPRequirement = 400, Reward = TeamRank.TeamRankReward.CosmicCube },
            };
            var save = new SaveGame { TeamXP = 250 };
            Assert.Equal(2, save.GetTeamRank());
            Assert.Equal(1, save.GetUnlockedTeamRewardCount(TeamRank.TeamRankReward.CosmicCube));
            Assert.Equal(1, save.GetUnlockedTeamRewardCount(TeamRank.TeamRankReward.Palette));
        }

        [Fact]
        public void SaveRecordsReadBackWhatTheyWroteAndAnOlderStageRecordHasNoChallengeList()
        {
            SettingsWithRanks();
            var hero = new HeroInfo { GameComplete = true, TotalXP = 300, Lockstate = LockState.Locked };
            var stage = new StageCompletionInfo { CompletionCount = 2, BestScore = 900, BestTime = 61.5f };
            stage.ChallengesCompleted.Add(Guid.NewGuid());
            stage.ChallengesCompleted.Add(Guid.NewGuid());
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            hero.Write(writer);
            stage.Write(writer);
            // These three raw values follow the version-5 stage record and take the shape a
            // version-4 stage record is read as: completion count, best score, best time, and no
            // challenge list.
            writer.Write(1);
            writer.Write(400);
            writer.Write(30f);

            stream.Position = 0;
            var reader = new BinaryReader(stream);
            var heroRead = new HeroInfo();
            heroRead.Read(reader, 5);
            var stageRead = new StageCompletionInfo();
            // This leftover GUID must not survive the read; the assertion below expects exactly
            // the two written GUIDs, so Read replaces the list rather than appending to it.
            stageRead.ChallengesCompleted.Add(Guid.NewGuid());
            stageRead.Read(reader, 5);
            var old = new StageCompletionInfo();
            // Read at version 4, where the test expects the prefilled list to stay as it was,
            // since that format carries no challenge list.
            old.ChallengesCompleted.Add(stage.ChallengesCompleted[0]);
            old.Read(reader, 4);

            Assert.Equal((true, 300, LockState.Locked), (heroRead.GameComplete, heroRead.TotalXP, heroRead.Lockstate));
            Assert.Equal((2, 900, 61.5f), (stageRead.CompletionCount, stageRead.BestScore, stageRead.BestTime));
            Assert.Equal(stage.ChallengesCompleted, stageRead.ChallengesCompleted);
            Assert.Equal((1, 400, 30f), (old.CompletionCount, old.BestScore, old.BestTime));
            Assert.Equal(new[] { stage.ChallengesCompleted[0] }, old.ChallengesCompleted);
            // Every written byte was consumed, so neither version read too much or too little.
            Assert.Equal(stream.Length, stream.Position);
        }

        /// <summary>
        /// Delivers the message straight to the challenge with no sender, standing in for the game
        /// event.
        /// </summary>
        private static void Send(ChallengeInfo challenge, int messageType, MessageExtraInfo info)
        {
            MessageSystem.Singleton.SendMessageTo(null, challenge, messageType, info);
        }

        [Fact]
        public void DefeatingEnemiesCountsEachVictimOnceWithTheChallengesAttacks()
        {
            var attack = new AttackStats();
            var challenge = new DefeatEnemiesChallengeInfo { Count = 2 };
            challenge.Attacks.Add(new CharacterAttackInfo { AttackID = new AttackID(attack.ID) });
            // Reset runs before any message; the test expects RemainingCount to start from Count,
            // which is 2 here.
            challenge.Reset();
            var first = new Enemy();
            var second = new Enemy();

            // The first enemy is sent twice with the matching attack but counts once. The second
            // enemy, hit by the other attack, does not count, so one of the two remains.
            Send(challenge, MessageType.IsEnemy, new ChallengeAttackMessageExtraInfo(first, null, attack));
            Send(challenge, MessageType.IsEnemy, new ChallengeAttackMessageExtraInfo(first, null, attack));
            Send(challenge, MessageType.IsEnemy, new ChallengeAttackMessageExtraInfo(second, null, new AttackStats()));
            Assert.Equal(1, challenge.RemainingCount);
            Assert.False(challenge.Completed);

            // The second victim with the challenge's attack brings the remaining count to zero,
            // which completes the challenge without failing it.
            Send(challenge, MessageType.IsEnemy, new ChallengeAttackMessageExtraInfo(second, null, attack));
            Assert.True(challenge.Completed);
            Assert.False(challenge.Failed);
        }

        private class LocalHero : Player
        {
            /// <summary>
            /// SetPlayerInfo is called from a subclass so that the target of an AttackResultEx can
            /// be a player flagged as local.
            /// </summary>
            public LocalHero(GamePlayerInfo info)
            {
                SetPlayerInfo(info);
            }
        }

        [Fact]
        public void AnAttackToAvoidFailsItsChallengeOnceItDamagesTheLocalPlayer()
        {
            GlobalSettings.LoadAll();
            var challenge = new AvoidAttackChallengeInfo { Count = 1 };
            challenge.Reset();
            var hero = new LocalHero(new GamePlayerInfo { IsLocalPlayer = true });
            var result = new AttackResultEx(hero, new DamageInfoEx { Attack = new AttackStats() });

            // A hit that does no damage leaves the challenge standing. The same result object is
            // then sent again with 3 damage, which fails it.
            Send(challenge, MessageType.HitResult, new AttackResultExtraInfo { Result = result });
            Assert.False(challenge.Failed);

            result.DamageDone = 3;
            Send(challenge, MessageType.HitResult, new AttackResultExtraInfo { Result = result });
            Assert.True(challenge.Failed);
            Assert.False(challenge.Completed);
        }

        [Fact]
        public void TheStageChallengesAchievementShowsStagesCompletedOverStagesWithChallenges()
        {
            GlobalSettings.LoadAll();
            StageChallengesAchievement achievement = AchievementData.ACHIEVEMENTS.OfType<StageChallengesAchievement>().Single();
            StageList stages = StageList.Singleton;
            // The real stage list is kept and replaced by three stages: A with 2 challenges, B
            // with 1 and C with none.
            StageList.Singleton = new StageList();
            foreach (var (name, count) in new[] { ("A", 2), ("B", 1), ("C", 0) })
                StageList.Singleton.Items.Add(new GameStageData { Name = name, Challenges = Enumerable.Range(0, count).Select(i => new ChallengeInfo()).ToList() });
            var save = new SaveGame();
            save.AchievementLockState[achievement.ID] = LockState.Locked;
            // A has both of its challenges done and B none. The test expects "1/2", so C, which
            // has no challenges, is left out of the total, and A counts as done.
            save.StageProgress["A"] = new StageCompletionInfo { ChallengesCompleted = { Guid.NewGuid(), Guid.NewGuid() } };
            save.StageProgress["B"] = new StageCompletionInfo();
            var player = new GamePlayerInfo { IsLocalPlayer = true, Save = save };
            // The player is inserted at index 0 so it is the first entry in the player list; the
            // finally block removes it.
            PlayerManager.Singleton.Players.Insert(0, player);
            try
            {
                Assert.Equal("1/2", achievement.GetStateString(save));
                Assert.False(achievement.DoCheck(save));

                // One completion for B makes both stages with challenges done, so DoCheck now
                // passes.
                save.StageProgress["B"].ChallengesCompleted.Add(Guid.NewGuid());
                Assert.True(achievement.DoCheck(save));
            }
            finally
            {
                StageList.Singleton = stages;
                PlayerManager.Singleton.Players.Remove(player);
            }
        }

        [Fact]
        public void EveryPlayerTiedForTheTopScoreGetsHighScoreAndTheOthersAnAwardTheyWin()
        {
            GlobalSettings.LoadAll();
            // top also has one of each other tallied action. other leads only in enemies defeated
            // (5 against 0).
            var top = new GamePlayerInfo
            {
                PlayerID = 0, Score = 100, DodgesPerformed = 1, TimeSprinting = 1, ParriesPerformed = 1,
                TotalPickupsCollected = 1, SwapsPerformed = 1, PowerAttacksPerformed = 1,
            };
            var tied = new GamePlayerInfo { PlayerID = 1, Score = 100 };
            var other = new GamePlayerInfo { PlayerID = 2, Score = 40, EnemiesDefeated = 5, TotalDamageTaken = 1 };
            var players = new[] { top, tied, other };
            PlayerManager.Singleton.Players.Clear();
            PlayerManager.Singleton.Players.AddRange(players);
            try
            {
                // top and tied share the top score of 100, and the test expects both to get
                // HighScore.
                Assert.Equal(LevelAwards.HighScore, LevelAwardHelper.FindPlayerAward(top));
                Assert.Equal(LevelAwards.HighScore, LevelAwardHelper.FindPlayerAward(tied));
                Assert.Equal(LevelAwards.Berzerker, LevelAwardHelper.FindPlayerAward(other));

                // With 9 defeats tied now leads that stat, and the test expects other to get
                // LevelAwards.Count, which serves as no award.
                tied.EnemiesDefeated = 9;
                Assert.Equal(LevelAwards.Count, LevelAwardHelper.FindPlayerAward(other));
            }
            finally
            {
                foreach (GamePlayerInfo player in players)
                    PlayerManager.Singleton.Players.Remove(player);
            }
        }

        [Fact]
        public void ABugReportPostsItsFormToTheSetAddressAndReturnsTheReply()
        {
            // Binding to port 0 makes the OS pick a port. That port is read and the probe is
            // stopped so that HttpListener can bind to the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string url = $"http://127.0.0.1:{port}/report/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The configured address is kept so that the finally block can put it back.
            string fixedUrl = DiscordWebHook.WebhookUrl;
            DiscordWebHook.WebhookUrl = url;
            try
            {
                // Serves exactly one request on a worker thread, because SendFile blocks until it
                // gets a reply. The task returns the request's content type and body for the
                // assertions.
                Task<string> received = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    // The body is read before the reply is written and closed.
                    string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] reply = Encoding.UTF8.GetBytes("thanks");
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                    return context.Request.ContentType + "\n" + form;
                });

                string answer = DiscordWebHook.SendFile("It broke", "log.txt", "txt", Encoding.UTF8.GetBytes("log lines"), "text/plain");

                Assert.Equal("thanks", answer);
                // Result waits for the listener task. The multipart body is checked part by part:
                // username, content, and the file with its name and content type.
                string posted = received.Result;
                Assert.StartsWith("multipart/form-data; boundary=", posted);
                Assert.Contains("name=\"username\"\r\n\r\nBug Report\r\n", posted);
                Assert.Contains("name=\"content\"\r\n\r\nIt broke\r\n", posted);
                Assert.Contains("name=\"file\"; filename=\"log.txt\"\r\nContent-Type: text/plain\r\n\r\nlog lines\r\n", posted);
            }
            finally
            {
                DiscordWebHook.WebhookUrl = fixedUrl;
                listener.Stop();
            }
        }
    }
}
