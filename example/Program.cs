// Does the host's part on the Unity stand-in: builds one scene from the scripts and runs its frames.
using System;
using Recast;
using UnityEngine;

// Builds an object with exactly one child, because PrintDebugMeshes reads the active state of both
// the object and its GetChild(0).
GameObject WithChild(string name) {
	GameObject parent = new GameObject(name);
	new GameObject(name + " child").transform.parent = parent.transform;
	return parent;
}

// The player starts at (8, 0, 40), and the loop moves it 2 units a second toward smaller z, so the
// loop's own steps take it to about z = 18 by the end of the 11 seconds.
GameObject player = new GameObject("Player") { tag = "Player" };
player.transform.position = new Vector3(8, 0, 40);

GameObject camera = new GameObject("Camera");
camera.AddComponent<FollowScript>().target = player.transform;

GameObject djinnObject = new GameObject("MetalDjinn");
djinnObject.transform.position = new Vector3(0, 2, 0);
djinnObject.AddComponent<CharacterController>();
// Audio and animation are kept so that the loop can read what the djinn last played.
AudioSource audio = djinnObject.AddComponent<AudioSource>();
Animation animation = djinnObject.AddComponent<Animation>();
MetalDjinn djinn = djinnObject.AddComponent<MetalDjinn>();
djinn.firePointOne = new GameObject("FirePointOne");
djinn.firePointOne.transform.position = new Vector3(-1, 3, 1);
djinn.firePointTwo = new GameObject("FirePointTwo");
djinn.firePointTwo.transform.position = new Vector3(1, 3, 1);
// The prefab carries the Cannonball tag, and the stub's Instantiate copies the tag, so the count
// at the end finds the prefab as well as every fired clone; the last line subtracts 1 for the
// prefab.
djinn.cannonballPrefab = new GameObject("Cannonball") { tag = "Cannonball" };
djinn.sfx_cannon_1 = new AudioClip { name = "sfx_cannon_1" };
djinn.sfx_cannon_2 = new AudioClip { name = "sfx_cannon_2" };
djinn.sfx_cannon_3 = new AudioClip { name = "sfx_cannon_3" };
djinn.sfx_cannon_4 = new AudioClip { name = "sfx_cannon_4" };
djinn.sfx_cannon_5 = new AudioClip { name = "sfx_cannon_5" };

GameObject generatorObject = new GameObject("RecastGenerator");
// Three child tiles make the first count print 3, so the second print shows what Reset removed.
for (int i = 0; i < 3; ++i) {
	new GameObject("Tile " + i).transform.parent = generatorObject.transform;
}
RecastGenerator generator = generatorObject.AddComponent<RecastGenerator>();
Console.WriteLine($"Recast tiles before Reset: {generator.transform.childCount}");
generator.Reset();
Console.WriteLine($"Recast tiles after Reset: {generator.transform.childCount}; RecastDistance {generator.RecastDistance}, MaxSlopeInDegrees {generator.MaxSlopeInDegrees}, CellSize {generator.CellSize}, TagBlacklist {string.Join(",", generator.TagBlacklist)}, layers {Array.FindAll(generator.LayerWhitelist, layer => layer).Length} of {generator.LayerWhitelist.Length}");

generator.DebugRecastMeshObject = WithChild("DebugRecastMesh");
generator.DebugSpanMeshObject = WithChild("DebugSpanMesh");
// The region parent gets no child and is left out of PrintDebugMeshes, whose GetChild(0) would
// throw on an empty child list.
generator.DebugRegionMeshObject = new GameObject("DebugRegionMesh");
generator.DebugRegionSubMeshObject = new[] { WithChild("Region 0"), WithChild("Region 1") };
void PrintDebugMeshes(string step) {
	Console.Write($"{step}:");
	foreach (GameObject mesh in new[] { generator.DebugRecastMeshObject, generator.DebugSpanMeshObject, generator.DebugRegionSubMeshObject[0], generator.DebugRegionSubMeshObject[1] }) {
		Console.Write($" {mesh.name} {mesh.activeSelf}/{mesh.transform.GetChild(0).gameObject.activeSelf}");
	}
	Console.WriteLine();
}
generator.HideDebugRecastMesh();
generator.HideDebugSpanMesh();
generator.HideAllDebugRegionMesh();
PrintDebugMeshes("Hide recast, span, all regions");
generator.ShowDebugRecastMesh();
generator.ShowDebugRegionMesh(1);
PrintDebugMeshes("Show recast, region 1");
generator.ShowDebugSpanMesh();
generator.ShowAllDebugRegionMesh();
PrintDebugMeshes("Show span, all regions");

// The stub's Time is plain fields, so the host sets a fixed step of 60 frames per second and
// advances Time.time itself on each frame.
Time.deltaTime = 1f / 60;
// Start is called once by hand before the first Update, because nothing else drives the script's
// lifecycle here.
djinn.Start();
string playing = null;
// 660 frames of 1/60 s cover 11 seconds of simulated time.
for (int frame = 0; frame < 60 * 11; ++frame) {
	Time.time += Time.deltaTime;
	player.transform.position = player.transform.position + new Vector3(0, 0, -2) * Time.deltaTime;
	djinn.Update();
	// The camera updates after the djinn, and after the player has already moved this frame.
	camera.GetComponent<FollowScript>().Update();
	// A line is printed only when the animation name changes, which gives one line per switch
	// instead of one per frame.
	if (animation.lastPlayed != playing) {
		playing = animation.lastPlayed;
		Vector3 at = djinnObject.transform.position;
		Console.WriteLine($"{Time.time,6:0.00}s djinn at ({at.x:0.00}, {at.y:0.00}, {at.z:0.00}) mode {MetalDjinn.mode}, {playing}, distance {Vector3.Distance(at, player.transform.position):0.00}");
	}
}
Console.WriteLine($"Cannonballs fired: {GameObject.FindGameObjectsWithTag("Cannonball").Length - 1}, the prefab left out; last cannon clip: {audio.lastPlayed?.name}");
Vector3 cameraAt = camera.transform.position, playerAt = player.transform.position;
Console.WriteLine($"Camera at ({cameraAt.x:0.00}, {cameraAt.y:0.00}, {cameraAt.z:0.00}), player at ({playerAt.x:0.00}, {playerAt.y:0.00}, {playerAt.z:0.00})");
