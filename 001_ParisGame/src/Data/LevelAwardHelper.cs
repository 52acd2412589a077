/*
 * Picks an end-of-level award for one player by comparing their stats with every other
 * GamePlayerInfo in PlayerManager. A player with the top score gets HighScore. Otherwise a random
 * starting point is chosen, and awards are tried in order, wrapping round, until CompareTo finds
 * one where no other player beats this one.
 */
using Paris.Engine.Helper;
using Paris.Engine.Player;

namespace Paris.Game.Data
{
    public static class LevelAwardHelper
	{
		public static LevelAwards FindPlayerAward(GamePlayerInfo pinfo)
		{
			//High score regardless of other awards.
			int maxScore = 0;
			// Entries that aren't GamePlayerInfo are skipped. Ties count, so every player sharing
			// the top score gets HighScore, and if all scores are 0 everyone does.
			foreach (PlayerInfo inf in PlayerManager.Singleton.Players)
			{
				GamePlayerInfo pin = inf as GamePlayerInfo;
				if (pin == null) continue;

				if (pin.Score >= maxScore)
					maxScore = pin.Score;
			}
			if (pinfo.Score == maxScore)
			{
				return LevelAwards.HighScore;
			}

			//Try to get a random award assigned to the player.
			int startIndex = ParisMath.GetRandom(0, 11);
			// Eleven tries visit each index from 0 to 10 once. Each try adds one before testing
			// and wraps from 11 to 0, starting just after the random pick. Award 0 always fails
			// CompareTo, and LevelAwards.Count is returned when none fits.
			for (int i = 11; i > 0; i--)
			{
				startIndex++;
				if (startIndex >= 11)
					startIndex = 0;
				if (CompareTo(pinfo, (LevelAwards)startIndex))
				{
					return (LevelAwards)startIndex;
				}
			}
			return LevelAwards.Count;
		}

		public static bool CompareTo(Data.GamePlayerInfo pinfo, LevelAwards award)
		{
			if ((int)award == 0) return false;
			foreach (PlayerInfo inf in PlayerManager.Singleton.Players)
			{
				GamePlayerInfo otherpinfo = inf as GamePlayerInfo;
				// Only other players are compared. A player fails an award when any of them is
				// strictly ahead, so ties pass, and with no other players every nonzero award
				// passes. Awards with no case in the switch never fail here.
				if (otherpinfo != null && otherpinfo.PlayerID != pinfo.PlayerID)
				{
					switch (award)
					{
						case LevelAwards.Berzerker:
							if (pinfo.EnemiesDefeated < otherpinfo.EnemiesDefeated)
								return false;
							break;
						case LevelAwards.HighFlyer:
							if (pinfo.DodgesPerformed + pinfo.JumpsPerformed < otherpinfo.DodgesPerformed + otherpinfo.JumpsPerformed)
								return false;
							break;
						case LevelAwards.Speedster:
							if (pinfo.TimeSprinting < otherpinfo.TimeSprinting)
								return false;
							break;
						case LevelAwards.BlockKing:
							if (pinfo.DodgesPerformed + pinfo.BlocksPerformed < otherpinfo.DodgesPerformed + otherpinfo.BlocksPerformed)
								return false;
							break;
						case LevelAwards.Deflector:
							if (pinfo.ParriesPerformed < otherpinfo.ParriesPerformed)
								return false;
							break;
						case LevelAwards.ImperviousRex:
							// This passes for the player who took the least damage, matching the
							// comparison as written.
							if (pinfo.TotalDamageTaken > otherpinfo.TotalDamageTaken)
								return false;
							break;
						case LevelAwards.Unboxer:
							if (pinfo.TotalPickupsCollected < otherpinfo.TotalPickupsCollected)
								return false;
							break;
						case LevelAwards.Pacifist:
							if (pinfo.EnemiesDefeated > otherpinfo.EnemiesDefeated)
								return false;
							break;
						case LevelAwards.QuantumSwap:
							if (pinfo.SwapsPerformed < otherpinfo.SwapsPerformed)
								return false;
							break;
						case LevelAwards.PowerHouse:
							if (pinfo.PowerAttacksPerformed < otherpinfo.PowerAttacksPerformed)
								return false;
							break;
					}
				}
			}
			return true;
		}
	}
}
