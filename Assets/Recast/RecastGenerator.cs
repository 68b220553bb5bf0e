using System;
using UnityEngine;

namespace Recast
{
	[AddComponentMenu("RAIN/Recast/RecastGenerator")]
	public class RecastGenerator : MonoBehaviour 
	{
		public bool UseRecastDistance;										//Whether or not to use Recast Distance for cropping terrain around tiles
		public float RecastDistance;
		public GameObject RecastObject;										//Object who's transform determines tile location

		public float MaxSlopeInDegrees;										//Slope in Degrees that an object should be considered terrain
		
		public float CellSize;												//width and depth resolution used for rasterization (pow(cellSize, 2)
		public float CellMergeHeight;										//cell height merge resolution used for swiss cheese since some cells may be drastically different in height. (small value = much finer mesh)
		public float CellStepHeight;										//Height that NPC's can step over
		public int	 MinRegionSize;											//Deletes "islands" that cannot possibly be reached also merges regions together increasing the connectivity of the mesh.
		
		public bool DebugRecastMesh;										//Whether or not to generate a debug mesh
		public GameObject DebugRecastMeshObject;
		public GameObject WalkableMeshObject;
		public GameObject NonWalkableMeshObject;

		public bool DebugSpanMesh;											//Whether or not to generate a debug mesh for spans
		public GameObject DebugSpanMeshObject;

		public bool DebugRegionMeshOpen;									//Whether or not to generate a debug mesh for contour regions
		public GameObject DebugRegionMeshObject;
		public bool[] DebugRegionSubMesh;
		public GameObject[] DebugRegionSubMeshObject;
		
		public bool TagBlacklistOpen;
		public string[] TagBlacklist;
		
		public bool TagUnwalkableOpen;
		public string[] TagUnwalkable;
		
		public bool LayerWhitelistOpen;
		public bool[] LayerWhitelist;										//the layers that are included along with terrains
		
		public string NavGridFilename;										//Filename for this tile in the project folder

		/// <summary>
		/// Unity calls Reset when the component is added or reset in the Inspector; it restores
		/// defaults and also deletes every child tile under this transform.
		/// </summary>
		public void Reset() {
			UseRecastDistance			= true;
			RecastDistance				= 10f;
			RecastObject 				= null;
			
			MaxSlopeInDegrees			= 45;
			CellSize 					= 1f;
			CellMergeHeight				= 1f;
			CellStepHeight				= 1f;
			MinRegionSize 				= 0;
			
			DebugRecastMesh 			= false;
			DebugRecastMeshObject 		= null;
			WalkableMeshObject			= null;
			NonWalkableMeshObject		= null;
			
			DebugSpanMesh 				= false;
			DebugSpanMeshObject 		= null;
			
			DebugRegionMeshOpen			= false;
			DebugRegionMeshObject 		= null;
			DebugRegionSubMesh			= new bool[0];
			DebugRegionSubMeshObject 	= null;
			
			TagBlacklistOpen 			= false;
			// Objects tagged EditorOnly are excluded by default.
			TagBlacklist 				= new string[1]{"EditorOnly"};
			
			TagUnwalkableOpen 			= false;
			TagUnwalkable 				= new string[0];
			
			LayerWhitelistOpen 			= false;
			// One entry per Unity layer (0-31); all true means every layer is included by default.
			LayerWhitelist 				= new bool[32];
			for(int i = 0; i < 32; ++i) {
				this.LayerWhitelist[i] = true;
			}
			
			NavGridFilename = "";

			// Delete all child tiles
			for(int i = this.transform.childCount; i > 0; --i) {
				try {
					// Each pass destroys index 0 because DestroyImmediate removes the child at
					// once and the rest shift down; the count is read once before the loop, so
					// every child is removed.
					DestroyImmediate(this.transform.GetChild(0).gameObject);	
				} catch(Exception) {}
			}
		}
		
		public void ShowDebugRecastMesh() {
			if(DebugRecastMeshObject == null) {
				return;
			}
			
			// Activates the object together with all its children.
			DebugRecastMeshObject.SetActiveRecursively(true);
		}
		
		public void HideDebugRecastMesh() {
			if(DebugRecastMeshObject == null) {
				return;
			}
			
			DebugRecastMeshObject.SetActiveRecursively(false);
		}
		
		public void ShowDebugSpanMesh() {
			if(DebugSpanMeshObject == null) {
				return;
			}
			
			DebugSpanMeshObject.SetActiveRecursively(true);
		}
		
		public void HideDebugSpanMesh() {
			if(DebugSpanMeshObject == null) {
				return;
			}
			
			DebugSpanMeshObject.SetActiveRecursively(false);
		}
		
		public void ShowAllDebugRegionMesh() {
			if(DebugRegionMeshObject == null) {
				return;
			}
			
			// Visits every region sub-mesh object, so the count comes from
			// DebugRegionSubMeshObject rather than DebugRegionSubMesh.
			for(int i = 0; i < DebugRegionSubMeshObject.Length; ++i) {
				this.ShowDebugRegionMesh(i);
			}
		}
		
		public void HideAllDebugRegionMesh() {
			if(DebugRegionMeshObject == null) {
				return;
			}
			
			for(int i = 0; i < DebugRegionSubMeshObject.Length; ++i) {
				this.HideDebugRegionMesh(i);
			}
		}
		
		public void ShowDebugRegionMesh(int aRegion) {
			if(DebugRegionMeshObject == null) {
				return;
			}
			
			// aRegion must be a valid index into DebugRegionSubMeshObject; the guard above checks
			// only the parent object.
			DebugRegionSubMeshObject[aRegion].SetActiveRecursively(true);
		}
		
		public void HideDebugRegionMesh(int aRegion) {
			if(DebugRegionMeshObject == null) {
				return;
			}
			
			DebugRegionSubMeshObject[aRegion].SetActiveRecursively(false);
		}
	}
}
