/*
 * Bakes the meshes of child objects on layer 12 into one mesh on this object, with one submesh per
 * distinct shared material. The source children are then destroyed or deactivated, and a
 * MeshCollider can be added. The StartMergeMesh overloads add the MeshFilter and MeshRenderer
 * first, which AdvancedMerge then fills, so it must not be called on its own before they exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdvancedMergeMesh : MonoBehaviour
{
	MeshFilter myMeshFilter;
	MeshRenderer myMeshRenderer;

	public bool destroyAllChildren = false;
	public bool disactiveAll = false;
	public bool addCollider = true;

	[ContextMenu("StartMergeMesh")]
	public void StartMergeMesh()
	{
		StartMergeMesh(destroyAllChildren, addCollider);
	}

	public void StartMergeMesh(bool destroyAllChildren)
	{
		myMeshFilter = gameObject.AddComponent<MeshFilter>();
		myMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		AdvancedMerge(destroyAllChildren);
	}

	public void StartMergeMesh(bool destroyAllChildren, bool collider)
	{
		myMeshFilter = gameObject.AddComponent<MeshFilter>();
		myMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		AdvancedMerge(destroyAllChildren, collider);
	}

	public void AdvancedMerge(bool destroyAllChildren, bool collider = true)
	{
		// The root is moved to the origin with no rotation and unit scale so that each child's
		// localToWorldMatrix is effectively relative to this object; the pose is put back after baking.
		Quaternion oldRotation = transform.rotation;
		Vector3 oldPos = transform.position;
		Vector3 oldScale = transform.localScale;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();

		List<Material> materials = new List<Material>();
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

		// Distinct materials are gathered in first-seen order, and that order becomes the submesh
		// order of the final mesh.
		foreach (MeshRenderer curRenderer in renderers)
		{
			if(curRenderer.transform == transform) continue;
			if(curRenderer.gameObject.layer != 12) continue;
				
			Material[] localMaterials = curRenderer.sharedMaterials;
			foreach (Material localMaterial in localMaterials)
			{
				if (!materials.Contains(localMaterial))
					materials.Add(localMaterial);
			}
		}

		List<Mesh> meshes = new List<Mesh>();

		// For each material, every child submesh that uses it is merged into one single-submesh
		// mesh. For example, with child A using [stone, wood] and child B using [wood], mesh 0 is
		// A's submesh 0, and mesh 1 joins A's submesh 1 with B's submesh 0.
		foreach (Material material in materials)
		{
			List<CombineInstance> combineInstances = new List<CombineInstance>();

			foreach (MeshFilter filter in filters)
			{
				if(filter.transform == transform) continue;
				if(filter.gameObject.layer != 12) continue;

				MeshRenderer curRenderer = filter.GetComponent<MeshRenderer>();

				if (curRenderer == null)
				{
					Debug.LogError(filter.name + " has no MeshRenderer");
					continue;
				}

				Material[] materialArray = curRenderer.sharedMaterials;

				for (int materialIndex = 0; materialIndex < materialArray.Length; materialIndex++)
				{
					if (materialArray[materialIndex] != material)
						continue;
					CombineInstance ci = new CombineInstance();

					ci.mesh = filter.sharedMesh;
					ci.subMeshIndex = materialIndex;
					ci.transform = filter.transform.localToWorldMatrix;
					combineInstances.Add(ci);
				}
			}
			Mesh mesh = new Mesh();
			mesh.CombineMeshes(combineInstances.ToArray(), true);
			meshes.Add(mesh);
		}

		List<CombineInstance> combine = new List<CombineInstance>();
		foreach (Mesh mesh in meshes)
		{
			CombineInstance ci = new CombineInstance();
			ci.mesh = mesh;
			ci.subMeshIndex = 0;
			ci.transform = Matrix4x4.identity;
			combine.Add(ci);
		}

		Mesh finalMesh = new Mesh();
		// Passing false keeps each per-material mesh as its own submesh, so submesh i lines up
		// with materials[i].
		finalMesh.CombineMeshes(combine.ToArray(), false);

		myMeshFilter.sharedMesh = finalMesh;
		myMeshRenderer.materials = materials.ToArray();

		transform.position = oldPos;
		transform.rotation = oldRotation;
		transform.localScale = oldScale;

		// With destroyAllChildren, every layer-12 descendant transform is removed. Otherwise only
		// the objects carrying a renderer are removed. disactiveAll switches either path from
		// destroying to deactivating.
		if (destroyAllChildren)
		{
			Transform[] children = GetComponentsInChildren<Transform>();
			foreach (var child in children)
			{
				if(child == transform) continue;
				if(child.gameObject.layer != 12) continue;
				if(disactiveAll)
					child.gameObject.SetActive(false);
				else
					Destroy(child.gameObject);
			}
		}
		else
		{
			foreach (MeshRenderer curRenderer in renderers)
			{
				if(curRenderer.transform == transform)continue;
				if(curRenderer.gameObject.layer != 12)continue;
				if(disactiveAll)
					curRenderer.gameObject.SetActive(false);
				else
					Destroy(curRenderer.gameObject);
			}
		}

		if(collider)
			gameObject.AddComponent<MeshCollider>();
	}
}
