/*
 * Extension methods that walk a Transform's hierarchy, either to find a descendant by name or to
 * push a material or color onto its renderers. The search and the MeshRenderer updates recurse
 * child by child, while the optimized color method gathers every Renderer at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriteLix
{
	public static class TransformExtention {


		/// <summary>
		/// The search is depth-first, so a child's whole subtree is searched before the next
		/// sibling. A deep match under an earlier child wins over a later direct child, and the
		/// starting transform is never compared.
		/// </summary>
		public static Transform FindChildRecursivly(this Transform trans, string i_Name){
			foreach (Transform child in trans) {
				if(child.name == i_Name){
					return child;
				}else{
					Transform child_1 = FindChildRecursivly(child,i_Name);

					if(child_1 != null){
					    return child_1;
				    }
				}
			}

			return null;
		}


		public static void SetMaterialRecursivly(this Transform trans, Material i_Mat){
			MeshRenderer MyRenderer = trans.GetComponent<MeshRenderer>();
			if(MyRenderer != null)
			{
				MyRenderer.material = i_Mat;
			}
			
			foreach(Transform child in trans){
				if(child != trans)
				{
					SetMaterialRecursivly(child, i_Mat);
				}
			}

		}

		public static void SetMaterialColorRecursivlyOptimized(this Transform trans,string i_PropertyName, Color i_Color){
			// Passing true also collects renderers on inactive objects, and any Renderer type
			// counts, not only MeshRenderer.
			Renderer[] l_Renderers = trans.GetComponentsInChildren<Renderer>(true);

			Dictionary<string, Material> l_OptimizedMaterials = new Dictionary<string, Material>();

			foreach (var l_Renderer in l_Renderers) {
				Material[] l_Materials = l_Renderer.sharedMaterials;
				bool l_Dirty = false;
				for (int i = 0; i < l_Materials.Length; ++i) {
					if(l_Materials[i].HasProperty(i_PropertyName))
					{
						// Swaps in the renderer's own instanced copy, then reuses any already
						// colored material of the same name. Each name gets SetColor once, and
						// later renderers share that copy.
						l_Materials[i] = l_Renderer.materials[i];
						l_Dirty = true;
						if(l_OptimizedMaterials.ContainsKey(l_Materials[i].name))
						{

							l_Materials[i] = l_OptimizedMaterials[l_Materials[i].name];
						}else{
							l_Materials[i].SetColor(i_PropertyName, i_Color);
							l_OptimizedMaterials.Add(l_Materials[i].name,l_Materials[i]);
						}
					}
				}

				if(l_Dirty)
				{
					l_Renderer.materials = l_Materials;
				}
			}
		}


		public static void SetMaterialColorRecursivly(this Transform trans,string i_PropertyName, Color i_Color){
			MeshRenderer MyRenderer = trans.GetComponent<MeshRenderer>();
			if(MyRenderer != null)
			{
				MyRenderer.material.SetColor(i_PropertyName, i_Color);
			}
			
			foreach(Transform child in trans){
				if(child != trans)
				{
					SetMaterialColorRecursivly(child,i_PropertyName, i_Color);
				}
			}
		}
	}
}
