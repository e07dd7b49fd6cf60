/*
 * Checks the monster, the player and the video cameras in the game scene, which Game loads. Most
 * tests place the player and monster by hand, step time with Wait, and read the monster's state,
 * health, navigation destination and log text. The static properties look up the scene objects by
 * name on each access.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class MonsterTests : Play
{
	static Player player => Get<Player> ("Player");
	static Enemy enemy => Get<Enemy> ("Enemy");
	static GameVideoCameraController cameras => Get<GameVideoCameraController> ("GameVideoCameraController");

	[Fact]
	public void MonsterWandersThenRagesChasesAttacksOnceAndRunsAway ()
	{
		Game ();
		var seen = new List<StateEnemy> ();
		// Runs at most 2000 steps of 0.02 s (40 s) and stops at the first hit on the player.
		for (int i = 0; i < 2000 && player.hp == 100; i++)
		{
			Wait (0.02f);
			if (!seen.Contains (enemy.stateEnemy))
				seen.Add (enemy.stateEnemy);
		}
		// One hit costs the player 10 hp.
		Assert.Equal (90, player.hp);
		Assert.Equal (new [] { StateEnemy.StayWithOutTarget, StateEnemy.WalkWithOutTarget, StateEnemy.StayWithTargetIsPlayer, StateEnemy.RunWithTargetIsPlayer },
			seen.Take (4));
		Assert.Equal (StateEnemy.RunAwayFromPlayer, enemy.stateEnemy);
		Assert.InRange (Get<Image> ("DamageImage").color.a, 0.45f, 0.5f);
		Assert.Contains (enemy.agent.destination, enemy.RunAwayPoints.Select (p => p.position));
		// The sighting is logged only once for the whole chase.
		Assert.Equal (1, Count (log.ToString (), "Monster See PLayer"));
		Wait (1f);
		Assert.Equal (0.9f, Get<GameGUIWindows> ("GameGUIWindows").HP.main_fill.fillAmount, 2);
		Assert.True (player.fps.enabled);
		Wait (5f);
		Assert.Equal (StateEnemy.StayWithOutTarget, enemy.stateEnemy);
	}

	[Fact]
	public void ShockLookTurnsThePlayerToTheMonsterAndFlashesRed ()
	{
		Game ();
		Run ("axis Mouse X 1");
		// The target (10,0,0) lies along +x from the player, which is a yaw of 90°.
		player.StartShockLook (new Vector3 (10, 0, 0));
		Wait (0.3f);
		Assert.True (player.fps.FreezeFPS);
		Assert.Equal (0.5f, player.damageImage.color.a, 2);
		Wait (0.32f);
		Assert.False (player.fps.FreezeFPS);
		// The yaw stays at 90° after the freeze ends, even though Mouse X is still set to 1.
		Assert.Equal (90f, player.transform.eulerAngles.y, 1);
		Wait (0.1f);
		Assert.Equal (90f, player.transform.eulerAngles.y, 1);
		Wait (0.2f);
		Assert.Equal (0f, player.damageImage.color.a, 2);
	}

	[Fact]
	public void MonsterSmashesACameraAndThePoolIsRefilled ()
	{
		Game ();
		Turn (-45);
		Run ("click bSetCamera");
		var placed = cameras.ActiveCameras [0];
		player.transform.position = new Vector3 (0, 0, -100);
		enemy.transform.position = new Vector3 (-2, 0, 8);
		Wait (3.1f);
		// The monster picks up the camera placed 45° to the left and holds it in its hand.
		Assert.Equal (enemy.PositionHand, placed.transform.parent);
		var at = enemy.transform.position;
		Wait (2f);
		Assert.Equal (at, enemy.transform.position);
		Assert.Equal (Color.red, placed.DLNV.color);
		Wait (4f);
		// A destroyed UnityEngine object compares equal to null through Unity's == operator, while
		// the C# reference itself is not null.
		Assert.True (placed == null);
		Assert.Null (cameras.ActiveCameras [0]);
		Assert.Equal (3, cameras.Cameras.Count);
		var refill = cameras.Cameras [2];
		// The pool gets a new camera at the end of the list, with IDCamera 1, and the counter text
		// reads 3.
		Assert.Equal ((1, "3"), (refill.IDCamera, cameras.CameraCount.text));
		Assert.Same (refill.transform, refill.Lamp.transform.parent);
	}

	[Fact]
	public void AHitWhileTheMonsterHoldsACameraDropsIt ()
	{
		Game ();
		player.transform.position = new Vector3 (0, 0, -100);
		cameras.SetCameraToPosition (new Vector3 (0, 1, 75), Quaternion.identity);
		var held = cameras.ActiveCameras [0];
		Wait (2.3f);
		Assert.Equal (enemy.PositionHand, held.transform.parent);
		enemy.Damage (enemy.transform.position);
		Assert.Null (held.transform.parent);
		Assert.False (held.GetComponent<Rigidbody> ().isKinematic);
		// One hit takes 20 health.
		Assert.Equal ((StateEnemy.DamageState, 280f), (enemy.stateEnemy, enemy.HealthEnemy));
		Wait (1.1f);
		Assert.Equal (StateEnemy.RunAwayFromPlayer, enemy.stateEnemy);
	}

	[Fact]
	public void ShotsHitTheMonsterAndTheLastOneWinsTheGame ()
	{
		Game ();
		Run ("menu GameController AddAmmo");
		player.transform.position = new Vector3 (10, 0, 0);
		enemy.transform.position = new Vector3 (10, 0, 20);
		Wait (0.1f);
		Run ("click bFire");
		Assert.Equal ((StateEnemy.DamageState, 280f), (enemy.stateEnemy, enemy.HealthEnemy));
		Assert.Contains ("Hit", log.ToString ());
		enemy.HealthEnemy = 20;
		// Waiting 0.52 s between shots lets the next shot fire.
		Wait (0.52f);
		Run ("click bFire");
		Assert.Equal ("death", enemy.anim.state);
		Wait (1.1f);
		Assert.False (enemy.enabled);
		Assert.True (Open ("WinWindow"));
		Wait (0.52f);
		Run ("click bFire");
		// A shot after death leaves health at 0 instead of taking it below.
		Assert.Equal (0f, enemy.HealthEnemy);
	}

	[Fact]
	public void MonsterRunsAwayToTheFarthestPoint ()
	{
		Game ();
		enemy.StartRunAwayFromPlayer ();
		Assert.Equal (new Vector3 (0, 0, -150), enemy.agent.destination);
		enemy.transform.position = new Vector3 (-100, 0, -100);
		enemy.StartRunAwayFromPlayer ();
		// Moving the monster to (-100,0,-100) changes the chosen destination to (150,0,150).
		Assert.Equal (new Vector3 (150, 0, 150), enemy.agent.destination);
	}

	[Fact]
	public void EveryRoarAndAttackClipGetsPlayed ()
	{
		Game ();
		var clips = new HashSet<AudioClip> ();
		// Sixty calls give every attack clip a chance to be picked, and the set of played clips
		// must equal the full clip list.
		for (int i = 0; i < 60; i++)
		{
			enemy.PlayerScenarioStep2 ();
			clips.Add (enemy.RoarSourse.clip);
		}
		Assert.Equal (enemy.AttackAudioClips.ToHashSet (), clips);
	}

	[Fact]
	public void EachHitOnThePlayerIsHandledOnce ()
	{
		Game ();
		player.Damage ();
		Wait (1.2f);
		Assert.Equal (0.9f, Get<GameGUIWindows> ("GameGUIWindows").HP.Value);
		player.Damage ();
		Assert.Equal ("Pulsar", Get<GameGUIWindows> ("GameGUIWindows").HPpulsar.state);
		// At 20 hp, two hits of 10 bring the player to 0.
		player.hp = 20;
		player.Damage ();
		Wait (0.1f);
		player.Damage ();
		Assert.Equal (1, Count (log.ToString (), "YouLose"));
		Assert.True (Open ("LoseWindow"));
		Assert.Null (player.pistol.transform.parent);
		float food = player.food;
		Wait (1f);
		// A hit after the loss changes nothing: hp stays 0, food is unchanged, the controller
		// stays off and YouLose is not logged again.
		player.Damage ();
		Assert.Equal ((0f, food, false), (player.hp, player.food, player.fps.enabled));
		Assert.Equal (1, Count (log.ToString (), "YouLose"));
	}

	[Fact]
	public void VideoCameraBreaksOnItsThirdHitAndTurnsInSteps ()
	{
		Game ();
		cameras.SetCameraToPosition (new Vector3 (0, 1, 5), Quaternion.identity);
		var camera = cameras.ActiveCameras [0];
		camera.Damage ();
		Assert.Equal (Color.red, camera.DLNV.color);
		Wait (0.6f);
		// 0.6 s after a single hit, the light returns from red to its normal green.
		Assert.Equal ((Color)new Color32 (0, 255, 12, 255), camera.DLNV.color);
		camera.Damage ();
		camera.Damage ();
		// The third hit turns the light red at intensity 0.81. The camera survives 1.9 s more and
		// is gone after 2.1 s.
		Assert.Equal ((Color.red, 0.81f), (camera.DLNV.color, camera.DLNV.intensity));
		Wait (1.9f);
		Assert.NotNull (cameras.ActiveCameras [0]);
		Wait (0.2f);
		Assert.True (camera == null);
		Assert.Equal (3, cameras.Cameras.Count);
		var turning = cameras.Cameras [0];
		turning.RotateLeft ();
		// Each left turn moves the 45° window down, wrapping from 0–45 to 315–360.
		Assert.Equal ((315f, 360f), (turning.minAngle, turning.maxAngle));
		turning.RotateLeft ();
		Assert.Equal ((270f, 315f), (turning.minAngle, turning.maxAngle));
		Run ("menu " + turning.name + " RR");
		Run ("menu " + turning.name + " RR");
		// Two right turns from 270–315 pass 315–360 and wrap to 0–45.
		Assert.Equal ((0f, 45f), (turning.minAngle, turning.maxAngle));
		Run ("menu " + turning.name + " RL");
		Assert.Equal ((315f, 360f), (turning.minAngle, turning.maxAngle));
	}
}
