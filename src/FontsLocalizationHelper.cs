using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace fenlevio
{
	public abstract class ALocalizableComponent : MonoBehaviour
	{
		public abstract string Text { get; set; }
	}

	//Helper is used for storing and loading different font assets (for different cultures) for UI Texts in scene objects.
	public class FontsLocalizationConfig : ScriptableObject
	{
		/// <summary>
		/// Each pair is searched in both directions by the Find methods below.
		/// </summary>
		[Serializable]
		public class FontReplacementEntry
		{
			public TMP_FontAsset original;
			public TMP_FontAsset replacement;
		}


		[Serializable]
		public class MaterialReplacementEntry
		{
			public Material original;
			public Material replacement;
		}


		public List<FontReplacementEntry> fontReplacements = new List<FontReplacementEntry>();
		public List<MaterialReplacementEntry> materialReplacements = new List<MaterialReplacementEntry>();


		/// <summary>
		/// The instance match runs first. The name match then finds a different instance with the
		/// same name. If originals repeat, the first list entry wins.
		/// </summary>
		public TMP_FontAsset FindReplacementForFont(TMP_FontAsset original)
		{
			//Primary pass, by instance
			var pair = fontReplacements.Find(e => e.original == original);
			if(pair != null)
			{
				return pair.replacement;
			}


			//Secondary pass, by name
			pair = fontReplacements.Find(e => e.original.name == original.name);
			if(pair != null)
			{
				return pair.replacement;
			}

			SBDebug.LogError("Font replacement not found", "For " + original.name + " in " + this.name);

			//Null is not a valid return
			return null;
		}


		/// <summary>
		/// Reverse of FindReplacementForFont, with the same instance-then-name order.
		/// </summary>
		public TMP_FontAsset FindOriginalForFont(TMP_FontAsset replacement)
		{
			//Primary pass, by instance
			var pair = fontReplacements.Find(e => e.replacement == replacement);
			if(pair != null)
			{
				return pair.original;
			}


			//Secondary pass, by name
			pair = fontReplacements.Find(e => e.replacement.name == replacement.name);
			if(pair != null)
			{
				return pair.original;
			}

			SBDebug.LogError("Font original not found", "For " + replacement.name + " in " + this.name);

			//Null is not a valid return
			return null;
		}

		public Material FindReplacementForMaterial(Material original)
		{
			//Primary pass, by instance
			var pair = materialReplacements.Find(e => e.original == original);
			if(pair != null)
			{
				return pair.replacement;
			}


			// Falls back to the name match, which callers that hold only a name can also use.
			return FindReplacementForMaterialByName(original.name);
		}


		public Material FindReplacementForMaterialByName(string originalMaterialName)
		{
			//Secondary pass, by name
			var pair = materialReplacements.Find(e => string.Equals(e.original.name, originalMaterialName));
			if(pair != null)
			{
				return pair.replacement;
			}


			SBDebug.LogError("Material replacement not found", "For " + originalMaterialName + " in " + this.name);

			//Null is not a valid return
			return null;
		}


		public Material FindOriginalForMaterial(Material replacement)
		{
			//Primary pass, by instance
			var pair = materialReplacements.Find(e => e.replacement == replacement);
			if(pair != null)
			{
				return pair.original;
			}


			//Secondary pass, by name
			pair = materialReplacements.Find(e => e.replacement.name == replacement.name);
			if(pair != null)
			{
				return pair.original;
			}


			SBDebug.LogError("Material original not found", "For " + replacement.name + " in " + this.name);

			//Null is not a valid return
			return null;

		}
	}


	public class LabelFontsLocalizer : MonoBehaviour
	{
		//In case of an exception during the loading (i.e. while loading the asset from bundle) we don't want to
		//end up with an empty label. On the contrary, if configs are missing, exception would be thrown
		//anyway during the Service.Awake.
		public bool doNotLocalize = false;

		/// <summary>
		/// Runs at Start, so each nested localizer handles its own subtree when it starts.
		/// </summary>
		void Start()
		{
			Localize();
		}

		public void Localize()
		{
			if(doNotLocalize)
				return;

			LocalizeChildren(this);
		}

		/// <summary>
		/// Includes labels on inactive objects. Labels on the target's own object are always
		/// handled. A child label that carries its own LabelFontsLocalizer is skipped.
		/// </summary>
		public static void LocalizeChildren(Component target)
		{
			var labels = target.GetComponentsInChildren<TMP_Text>(true);

			for(int i = 0; i < labels.Length; ++i)
			{
				//Don't iterate through own children, that will be done when they do Start()
				if(labels[i].gameObject != target.gameObject)
				{
					if(labels[i].GetComponent<LabelFontsLocalizer>())
					{
						continue;
					}
				}

				FontsLocalizationService.Instance.LocalizeLabel(labels[i]);
			}
		}

		/// <summary>
		/// Same walk as LocalizeChildren, but it passes the outgoing config and charset on to the
		/// service.
		/// </summary>
		public void Localize(FontsLocalizationConfig oldConfig, LocalizationConstants.CharsetType oldCharset)
		{
			if(doNotLocalize)
				return;

			var labels = this.GetComponentsInChildren<TMP_Text>(true);

			for(int i = 0; i < labels.Length; ++i)
			{
				//Don't iterate through own children, that will be done when they do Start()
				if(labels[i].gameObject != this.gameObject)
				{
					if(labels[i].GetComponent<LabelFontsLocalizer>())
					{
						continue;
					}
				}

				FontsLocalizationService.Instance.LocalizeLabel(labels[i], oldConfig, oldCharset);
			}
		}

	}
}
