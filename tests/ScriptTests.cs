/*
 * Runs xUnit checks of RecastGenerator, FollowScript and MetalDjinn against the stub scene.
 * Parallel runs are turned off because the scene list, Time and MetalDjinn.mode are static and
 * shared by every test. Nothing here clears the scene, so object counts are measured against a
 * baseline. Each MetalDjinnTests test gets a fresh djinn from its constructor, while the player is
 * one static object that the constructor moves back into place.
 */
using Recast;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RecastGeneratorTests {
	static GameObject WithChild(string name) {
		GameObject parent = new GameObject(name);
		new GameObject(name + " child").transform.parent = parent.transform;
		return parent;
	}

	/// <summary>
	/// Checks each mesh and its first child, so every mesh passed in must have been built with
	/// WithChild.
	/// </summary>
	static void AssertActive(bool state, params GameObject[] meshes) {
		foreach (GameObject mesh in meshes) {
			Assert.Equal(state, mesh.activeSelf);
			Assert.Equal(state, mesh.transform.GetChild(0).gameObject.activeSelf);
		}
	}

	[Fact]
	public void ResetRestoresDefaultsAndDestroysEveryTile() {
		// The generator starts with two children, the WithChild child and a tagged Tile; Reset is
		// expected to leave none and to take the Tile out of the scene, so that FindWithTag
		// returns null.
		RecastGenerator generator = WithChild("Generator").AddComponent<RecastGenerator>();
		new GameObject("Tile") { tag = "Tile" }.transform.parent = generator.transform;
		generator.CellSize = 3;

		generator.Reset();

		Assert.Equal(1f, generator.CellSize);
		Assert.Equal(new[] { "EditorOnly" }, generator.TagBlacklist);
		Assert.Equal(32, System.Array.FindAll(generator.LayerWhitelist, layer => layer).Length);
		Assert.Equal(0, generator.transform.childCount);
		Assert.Null(GameObject.FindWithTag("Tile"));
	}

	[Fact]
	public void DebugMeshesShowAndHideWithTheirChildren() {
		RecastGenerator generator = new GameObject("Generator").AddComponent<RecastGenerator>();
		GameObject[] regions = { WithChild("Region 0"), WithChild("Region 1") };
		generator.DebugRegionSubMeshObject = regions;
		generator.HideDebugRecastMesh();
		generator.HideDebugSpanMesh();
		generator.HideDebugRegionMesh(0);
		generator.HideAllDebugRegionMesh();
		AssertActive(true, regions);

		generator.DebugRecastMeshObject = WithChild("Recast");
		generator.DebugSpanMeshObject = WithChild("Span");
		generator.DebugRegionMeshObject = new GameObject("Regions");
		generator.HideDebugRecastMesh();
		generator.HideDebugSpanMesh();
		generator.HideDebugRegionMesh(1);
		AssertActive(false, generator.DebugRecastMeshObject, generator.DebugSpanMeshObject, regions[1]);
		AssertActive(true, regions[0]);

		generator.ShowDebugRecastMesh();
		generator.ShowDebugSpanMesh();
		generator.ShowDebugRegionMesh(1);
		AssertActive(true, generator.DebugRecastMeshObject, generator.DebugSpanMeshObject, regions[1]);

		generator.HideAllDebugRegionMesh();
		AssertActive(false, regions);
		generator.ShowAllDebugRegionMesh();
		AssertActive(true, regions);
	}
}

public class FollowScriptTests {
	[Fact]
	public void UpdateMovesFivePercentTowardTheOffsetTarget() {
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(20, 0, 40);
		FollowScript follow = new GameObject("Camera").AddComponent<FollowScript>();
		follow.target = target.transform;

		follow.Update();

		Vector3 at = follow.transform.position;
		Assert.Equal(1f, at.x, 4);
		Assert.Equal(0.05f * 1.368558f, at.y, 4);
		Assert.Equal(0.05f * (40 - 8.086093f), at.z, 4);
	}
}

public class MetalDjinnTests {
	static readonly GameObject player = new GameObject("Player") { tag = "Player" };
	readonly MetalDjinn djinn;

	/// <summary>
	/// Resets the shared statics so that each test starts at time 0 with 0.1 s frames and idle
	/// mode, with the djinn 3 units above the ground and the player 40 units away on z.
	/// </summary>
	public MetalDjinnTests() {
		GameObject body = new GameObject("MetalDjinn");
		body.transform.position = new Vector3(0, 3, 0);
		body.AddComponent<CharacterController>();
		body.AddComponent<AudioSource>();
		body.AddComponent<Animation>();
		djinn = body.AddComponent<MetalDjinn>();
		djinn.firePointOne = new GameObject("FirePointOne");
		djinn.firePointOne.transform.position = new Vector3(-1, 2, 1);
		djinn.firePointTwo = new GameObject("FirePointTwo");
		djinn.firePointTwo.transform.position = new Vector3(1, 2, 1);
		djinn.cannonballPrefab = new GameObject("Cannonball") { tag = "Cannonball" };
		djinn.sfx_cannon_1 = new AudioClip();
		djinn.sfx_cannon_2 = new AudioClip();
		djinn.sfx_cannon_3 = new AudioClip();
		djinn.sfx_cannon_4 = new AudioClip();
		djinn.sfx_cannon_5 = new AudioClip();
		Time.time = 0;
		Time.deltaTime = 0.1f;
		MetalDjinn.mode = "idle";
		player.transform.position = new Vector3(0, 0, 40);
		djinn.Start();
	}

	/// <summary>
	/// Each frame puts the player at the given x offset from the djinn's current position, so the
	/// distance stays exactly playerDistance however the djinn moves, then advances time by 0.1 s
	/// before Update.
	/// </summary>
	void Frames(int count, float playerDistance) {
		for (int i = 0; i < count; ++i) {
			player.transform.position = djinn.transform.position + new Vector3(playerDistance, 0, 0);
			Time.time += Time.deltaTime;
			djinn.Update();
		}
	}

	[Fact]
	public void TargetsThePlayerFallsIdlesChasesAndStomps() {
		Assert.Same(player.transform, djinn.target);
		// Ten frames make 1 s, after which the djinn, which started at y = 3, is expected on the
		// stub's ground plane and grounded.
		Frames(10, 40);
		Assert.Equal(0f, djinn.transform.position.y);
		Assert.True(djinn.GetComponent<CharacterController>().isGrounded);
		Assert.Equal("idle", MetalDjinn.mode);
		Assert.Equal("md_idle", djinn.animation.lastPlayed);

		Frames(1, 20);
		float x = djinn.transform.position.x;
		Frames(1, 20);
		Assert.Equal("md_walk", djinn.animation.lastPlayed);
		Assert.Equal("chase", MetalDjinn.mode);
		Assert.True(djinn.transform.position.x > x && x > 0);

		Frames(1, 10.5f);
		Assert.Equal("stomp", MetalDjinn.mode);
		Assert.Equal("md_walk", djinn.animation.lastPlayed);
	}

	[Fact]
	public void AttacksFromElevenToFifteenOneCannonballASecond() {
		// Cannonballs and prefabs from earlier tests stay in the scene, so counts are compared
		// with this baseline.
		int before = GameObject.FindGameObjectsWithTag("Cannonball").Length;
		Frames(1, 15.5f);
		Assert.Equal("attack", MetalDjinn.mode);
		Assert.Equal("md_turret", djinn.animation.lastPlayed);
		// Ten frames in all bring Time.time to about 1 s, by which exactly one new cannonball is
		// expected, from the first fire point.
		Frames(9, 11.5f);

		GameObject[] balls = GameObject.FindGameObjectsWithTag("Cannonball");
		Assert.Equal(before + 1, balls.Length);
		Assert.Equal(djinn.firePointOne.transform.position, balls[^1].transform.position);
		AudioClip[] clips = { djinn.sfx_cannon_1, djinn.sfx_cannon_2, djinn.sfx_cannon_3, djinn.sfx_cannon_4, djinn.sfx_cannon_5 };
		Assert.Contains(djinn.audio.lastPlayed, clips);

		// Clearing the last clip makes the next Contains check prove that the new shot played a
		// sound.
		djinn.audio.PlayOneShot(null);
		// Two more frames reach about 1.2 s, and the second ball is expected from the second fire
		// point.
		Frames(2, 11.5f);
		balls = GameObject.FindGameObjectsWithTag("Cannonball");
		Assert.Equal(before + 2, balls.Length);
		Assert.Equal(djinn.firePointTwo.transform.position, balls[^1].transform.position);
		Assert.Contains(djinn.audio.lastPlayed, clips);
	}
}
