// The game's jobs on the path: level, turn, endless path, game over, crystal, portal, restart.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest {
	static Vector3 Ball (Scene scene) { return scene.Player.transform.position; }

	[Fact]
	public void Level_BlocksTilesBordersCrystalsAndPortalsArePlaced () {
		// After the first start 60 blocks are active; cells gathers every path point,
		// ListObjMapPos plus the start block at the origin, to rebuild each block's neighbours.
		GeneratorMap map = NewApp().Map;
		List<InfoBloc> placed = map.Bloc.FindAll(b => b.Active);
		HashSet<Vector3> cells = new HashSet<Vector3>(map.ListObjMapPos) { Vector3.zero };
		placed.ForEach(b => cells.Add(b.transform.position));
		Assert.Equal(60, placed.Count);
		foreach (InfoBloc b in placed) {
			Vector3 p = b.transform.position;
			bool Is (float x, float z) { return cells.Contains(p + new Vector3(x, 0, z)); }
			// Same bits as the tile table: top 8, left 4, right 2, bottom 1. A block with
			// neighbours above and to the right gets 10, which is Shape 3, a corner, with rotation
			// 0.
			TileBloc tile = map.dataBloc.ListTileBloc[(Is(0, 2) ? 8 : 0) | (Is(-2, 0) ? 4 : 0) | (Is(2, 0) ? 2 : 0) | (Is(0, -2) ? 1 : 0)];
			Assert.Same(map.dataBloc.ListTBSprite[tile.spriteId], b.TileSprite.sprite);
			Assert.Equal(tile.spriteRotation, b.TileSprite.transform.localEulerAngles.y);
			// Same order as BorderEnable: top-left, top-right, bottom-left, bottom-right. An
			// enabled corner must use Border_1 where the diagonal cell is empty and Border_0 where
			// it is filled.
			bool[] cornerEmpty = { !Is(-2, 2), !Is(2, 2), !Is(-2, -2), !Is(2, -2) };
			for (int k = 0; k < 4; k++) {
				Assert.Equal(tile.BorderEnable[k], b.blocBorder.ListBorder[k].gameObject.activeSelf);
				if (tile.BorderEnable[k]) Assert.Same(cornerEmpty[k] ? b.blocBorder.Border_1 : b.blocBorder.Border_0, b.blocBorder.ListBorder[k].sprite);
			}
		}
		// At least one active crystal and one active portal lie on a path cell.
		Assert.Contains(map.Bonus, c => c.Active && cells.Contains(c.transform.position));
		Assert.Contains(map.Teleport, t => t.Active && cells.Contains(t.transform.position));
	}

	[Fact]
	public void TileTable_TurnsEachShapeTowardItsNeighbours () {
		List<TileBloc> table = NewApp().Map.dataBloc.ListTileBloc;
		// Open sides of each unrotated shape, clockwise from the top; bit turns a side index into
		// its code bit.
		int[][] open = { new int[0], new[] { 0 }, new[] { 0, 2 }, new[] { 0, 1 }, new[] { 0, 1, 3 }, new[] { 0, 1, 2, 3 } };//сверху, справа, снизу, слева
		int[] bit = { 8, 2, 1, 4 };
		for (int code = 0; code < 16; code++) {
			int sides = 0;
			// Each 90 degrees of rotation moves a side one step clockwise. Code 4, only left:
			// shape 1 is open at the top, and rotation 270 gives side (0 + 3) % 4 = 3, left, bit
			// 4, which matches.
			foreach (int side in open[table[code].spriteId]) sides |= bit[(side + (int)table[code].spriteRotation / 90) % 4];
			Assert.Equal(code, sides);
			bool top = (code & 8) != 0, left = (code & 4) != 0, right = (code & 2) != 0, bottom = (code & 1) != 0;
			Assert.Equal(new[] { top && left, top && right, bottom && left, bottom && right }, table[code].BorderEnable);
		}
	}

	[Fact]
	public void Turn_TouchSwitchesDirectionScoresAndChangesColourAfterSetPoints () {
		Scene scene = NewApp();
		Material path = scene.Player.ColorChangeMap.Material;
		// Two taps score 2, and after the second the ball moves along z with x unchanged.
		scene.Do("play");
		scene.Do("wait 0.1");
		scene.Do("tap");
		Vector3 before = Ball(scene);
		scene.Do("tap");
		Assert.True(Ball(scene).z > before.z && Ball(scene).x == before.x);
		Assert.Equal("2", scene.Core.ScoreText.text);
		// Seven more taps make 9 points and the path stays white; the tenth point changes its
		// colour.
		for (int i = 2; i < 9; i++) scene.Do("tap");
		scene.Run(0.1f);
		Assert.Equal(Color.white, path.color);
		scene.Do("tap");
		scene.Run(0.1f);
		Assert.Equal("10", scene.Core.ScoreText.text);
		Assert.NotEqual(Color.white, path.color);
	}

	[Fact]
	public void EndlessPath_BlocksBehindDropAndReappearAhead () {
		Scene scene = NewApp();
		scene.Do("play");
		float portalBehind = 0;//Порталы ставятся только впереди, старые обрывы не получают их снова
		// Drives 70 seconds; after each frame portalBehind keeps the largest distance by which any
		// active portal trails the ball along the diagonal measure (x + z) / 2.
		Drive(scene, 70, () => scene.Map.Teleport.FindAll(t => t.Active).ForEach(t => portalBehind = System.Math.Max(portalBehind, scene.Player.GetDistOfZero - (t.transform.position.x + t.transform.position.z) / 2)));
		Assert.Equal(CoreGame.StatusGame.Play, CoreGame.curSTGame);
		float d = scene.Player.GetDistOfZero;
		Assert.True(d > 150);
		Assert.True(portalBehind < 20);
		List<InfoBloc> placed = scene.Map.Bloc.FindAll(b => b.Active);
		// No active block is more than 7 behind the ball, while the path ahead reaches more than
		// 10 beyond it.
		Assert.All(placed, b => Assert.True((b.transform.position.x + b.transform.position.z) / 2 > d - 7));
		Assert.Contains(placed, b => (b.transform.position.x + b.transform.position.z) / 2 > d + 10);
	}

	[Fact]
	public void GameOver_LeavingPathBanksCrystalsAndKeepsBestScore () {
		Scene scene = NewApp();
		// 5 saved coins, plus a run given score 20 and 3 crystals directly; with no taps the ball
		// rolls off the path within 30 seconds.
		CoreGame.Money = 5;
		scene.Do("play");
		scene.Do("wait 0.1");
		scene.Player.Score = 20;//как после долгого забега
		scene.Player.Money = 3;
		RunUntil(scene, () => CoreGame.curSTGame == CoreGame.StatusGame.GamesOver, 30);
		Assert.Equal(CoreGame.StatusGame.GamesOver, CoreGame.curSTGame);
		Assert.Contains("sound: GameOver", Out.ToString());
		// Score and crystals may still grow before the fall, so the banked values are read after
		// it: saved money and its text become 5 + run, and the best score becomes the run's score.
		int run = scene.Player.Money, best = scene.Player.Score;
		Assert.True(run >= 3 && best >= 20);
		Assert.Equal((5 + run).ToString(), scene.Core.MoneyText.text);
		Assert.Equal(5 + run, PlayerPrefs.GetInt("Money"));
		Assert.Equal(best.ToString(), scene.Core.BestText.text);
		Assert.Equal(best, PlayerPrefs.GetInt("BestScore"));
		// A second run from score 0 ends lower, and the best score shown stays the earlier one.
		scene.Do("play");
		RunUntil(scene, () => CoreGame.curSTGame == CoreGame.StatusGame.GamesOver, 30);
		Assert.True(scene.Player.Score < best);
		Assert.Equal(best.ToString(), scene.Core.BestText.text);
	}

	[Fact]
	public void Crystal_MoneyCrystalAddsMoneyAndScore_WatchCrystalNothing () {
		Scene scene = NewApp();
		// Both crystals are moved onto the start of the path at x 1 and 1.4, and the second
		// becomes a Watch crystal.
		scene.Map.Bonus[0].myTransform.position = new Vector3(1, 0, 0);
		scene.Map.Bonus[1].myTransform.position = new Vector3(1.4f, 0, 0);
		scene.Map.Bonus[1].typeBonus = InfoBonus.TypeBonus.Watch;
		scene.Do("play");
		scene.Do("wait 0.3");
		Assert.Equal(1, scene.Player.Money);
		Assert.Equal("1", scene.Core.ScoreText.text);
		// Split gives one more piece than there are matches, so 3 pieces means CrystalUp sounded
		// twice: both crystals were taken, but only the money crystal added a coin and a point.
		Assert.Equal(3, Out.ToString().Split("sound: CrystalUp").Length);
	}

	[Fact]
	public void Portal_CarriesBallAcrossGapAndRollsOnWhenPortalBallArrives () {
		Scene scene = NewApp();
		// The first block becomes the far side at (6,0,4), and the portal is put on the path at
		// (2,0,0), aimed there.
		scene.Map.Bloc[0].myTransform.position = new Vector3(6, 0, 4);
		TeleportCore portal = scene.Map.Teleport[0];
		portal.transform.position = new Vector3(2, 0, 0);
		portal.Init(new Vector3(6, 0, 4), 1, 0);
		scene.Do("play");
		// The ball is disabled while carried and lands on the target; 0.3 seconds later it is
		// still waiting there.
		RunUntil(scene, () => !scene.Player.enabled, 1);
		Assert.Equal(new Vector3(6, 0.49f, 4), Ball(scene));
		scene.Run(0.3f);
		Assert.Equal(new Vector3(6, 0.49f, 4), Ball(scene));
		// The camera starts at x -8 and moves by the distance it follows, so staying under -4
		// means it has not yet caught up.
		Assert.True(scene.MainCamera.position.x < -8 + 4);//камера догоняет, а не прыгает
		// Once the ball is enabled again it rolls on along z from x 6, and the camera's lag has
		// run out, so its x equals -8 plus the ball's distance to 3 decimals.
		RunUntil(scene, () => scene.Player.enabled, 2);
		scene.Run(0.2f);
		Assert.Equal(6, Ball(scene).x);
		Assert.True(Ball(scene).z > 4.5f);
		Assert.Equal(-8 + scene.Player.GetDistOfZero, scene.MainCamera.position.x, 3);
	}

	[Fact]
	public void Restart_PlayAfterGameOverResetsScoreBallCameraColoursAndLevel () {
		Scene scene = NewApp();
		Vector3 cameraStart = scene.MainCamera.position;
		scene.Do("play");
		// Drives 10 seconds to score points, then lets the ball fall.
		Drive(scene, 10);
		RunUntil(scene, () => CoreGame.curSTGame == CoreGame.StatusGame.GamesOver, 30);
		Assert.NotEqual("0", scene.Core.ScoreText.text);
		// Play after game over puts the score, ball, camera, start block and every block back;
		// some block sits at x + z = 2, right next to the origin.
		scene.Do("play");
		Assert.Equal("0", scene.Core.ScoreText.text);
		Assert.Equal(new Vector3(0, 0.49f, 0), Ball(scene));
		Assert.Equal(cameraStart, scene.MainCamera.position);
		Assert.True(scene.Map.StartBloc.Active && scene.Map.StartBloc.transform.position == Vector3.zero);
		Assert.All(scene.Map.Bloc, b => Assert.True(b.Active));
		Assert.Contains(scene.Map.Bloc, b => b.transform.position.x + b.transform.position.z == 2);//путь снова от старта
		// 2.1 seconds of driving keep the game in Play, with the path in its first colour.
		Drive(scene, 2.1f);
		Assert.Equal(scene.Player.ColorChangeMap.ListColor[0], scene.Player.ColorChangeMap.Material.color);
		Assert.Equal(CoreGame.StatusGame.Play, CoreGame.curSTGame);
		Assert.True(scene.Player.GetDistOfZero > 0);
	}
}
