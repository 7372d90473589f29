/*
 * Swaps the font and material on TextMeshPro labels to suit the character set of the current
 * language. Initialize reads the language from LocalizationService, maps it to a charset and loads
 * that charset's FontsLocalizationConfig from Resources; Latin loads no config. LocalizeLabel
 * looks up replacements for a label's font and shared material in the active config. On a language
 * change, HandleLanguageChanged reloads the config and calls Localize on every LabelFontsLocalizer
 * in the scene, passing the previous config and charset so converted labels can be traced back to
 * their original assets. Every localization call does nothing until Initialize has run.
 */
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace fenlevio
{
    public class FontsLocalizationService
    {
        #region Private Fields

        /// <summary>
        /// Charset from the most recent config load; HandleLanguageChanged hands it on as the "old"
        /// charset.
        /// </summary>
        private LocalizationConstants.CharsetType _activeCharset;
        /// <summary>
        /// Null while the charset is Latin or no asset was found; a null config makes labels keep
        /// their original font and material.
        /// </summary>
        private FontsLocalizationConfig _activeConfig;
        /// <summary>
        /// Set once by Initialize; public calls return early while it is false.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Resources folder prefix; the asset name is the charset enum name, so each non-Latin
        /// charset needs an asset named after it here.
        /// </summary>
        private const string CONFIGS_ROOT_PATH = "FontsLocalization/";

        private static FontsLocalizationService _instance;

        #endregion
        
        
        #region Constructor

        public FontsLocalizationService()
        {
        }


        #endregion
        
        
        #region Public Properties

        /// <summary>
        /// Created on first access; the public constructor still allows separate instances with
        /// their own uninitialized state.
        /// </summary>
        public static FontsLocalizationService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FontsLocalizationService();
                }

                return _instance;
            }
        }
        
        #endregion
        
        
        #region Public Methods

        /// <summary>
        /// A second call only logs a warning and keeps the loaded config; reloading goes through
        /// HandleLanguageChanged.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialized)
            {
                SBDebug.LogWarning("Trying to initialize LocalizationService twice");
                return;
            }
            
            LoadConfigForCurrentLanguage();
            
            _isInitialized = true;
        }
        
        private void LoadConfigForCurrentLanguage()
        {
            LocalizationConstants.Language currentLanguage = LocalizationService.GetCurrentLanguage();
            // The dictionary indexer throws KeyNotFoundException if the language has no charset
            // entry.
            _activeCharset = LocalizationConstants.charsetForLanguage[currentLanguage];

            LoadConfig();
        }

        private void LoadConfig()
        {
            switch (_activeCharset)
            {
                case LocalizationConstants.CharsetType.LATIN:
                    _activeConfig = null;
                    break;
                default:
                    string path = CONFIGS_ROOT_PATH + _activeCharset.ToString();
                    // Resources.Load returns null when no asset exists at the path, which behaves
                    // like Latin later: originals are kept.
                    _activeConfig = Resources.Load<FontsLocalizationConfig>(path);
                    break;
            }
        }
        
        public void HandleLanguageChanged()
        {
            if (!_isInitialized)
                return;
            
            // Captured before the reload overwrites both fields, because the old config is needed
            // to map the assets labels now carry back to their originals.
            FontsLocalizationConfig oldConfig = _activeConfig;
            LocalizationConstants.CharsetType oldCharset = _activeCharset;
            
            LoadConfigForCurrentLanguage();
            LocalizePresentLabels(oldConfig, oldCharset);
        }
        
        private void LocalizePresentLabels(FontsLocalizationConfig oldConfig, LocalizationConstants.CharsetType oldCharset)
        {
            // FindObjectsOfType skips inactive objects, so labels under inactive GameObjects are
            // not updated here.
            LabelFontsLocalizer[] localizers = GameObject.FindObjectsOfType<LabelFontsLocalizer>();
            
            foreach (LabelFontsLocalizer localizer in localizers)
            {
                localizer.Localize(oldConfig, oldCharset);
            }
        }

        public void LocalizeLabel(TMP_Text label)
        {
            if (!_isInitialized)
                return;
            
            // The label's current font and material are treated as the originals to replace.
            LocalizeLabelWithOriginals(label, label.font, label.fontSharedMaterial);
        }
        
        public void LocalizeLabel(TMP_Text label, FontsLocalizationConfig oldConfig, LocalizationConstants.CharsetType oldCharset)
        {
            if (!_isInitialized)
                return;

            // Latin had no config, so the label still carries its original assets.
            if (oldCharset == LocalizationConstants.CharsetType.LATIN)
            {
                LocalizeLabel(label);
            }
            else
            {
                // For a non-Latin old charset oldConfig must be non-null, or these lookups throw.
                TMP_FontAsset originalFont     = oldConfig.FindOriginalForFont(label.font);
                Material      originalMaterial = oldConfig.FindOriginalForMaterial(label.fontSharedMaterial);
                LocalizeLabelWithOriginals(label, originalFont, originalMaterial);
            }
        }

        private void LocalizeLabelWithOriginals(TMP_Text label, TMP_FontAsset originalFont, Material originalMaterial)
        {
            TMP_FontAsset font     = _activeConfig != null ? _activeConfig.FindReplacementForFont(originalFont) : originalFont;
            Material      material = null;
            
            // HACK code for legacy game data
            if (originalMaterial.name.EndsWith(" Material"))
            {
                // For example, "Body Material" becomes "Body - No Outline", which is looked up by
                // name; with no active config the original material is kept as is.
                string materialName = originalMaterial.name.Replace(" Material", " - No Outline");
                material = _activeConfig != null ? _activeConfig.FindReplacementForMaterialByName(materialName) : originalMaterial;
                
                SBDebug.LogWarning("Default font material used in label", PrintGameObjectHierarchyHelper.GetGameObjectHierarchyString(label.gameObject));
            }
            else
            {
                material = _activeConfig != null ? _activeConfig.FindReplacementForMaterial(originalMaterial) : originalMaterial;
            }

            // The style is reset even when the assignment below fails.
            if (label.fontStyle != FontStyles.Normal)
            {
                SBDebug.LogWarning("Invalid font style used in label", PrintGameObjectHierarchyHelper.GetGameObjectHierarchyString(label.gameObject));
                label.fontStyle = FontStyles.Normal;
            }
            
            // Unity's bool conversion is false for null or destroyed assets; if either lookup
            // fails the label keeps its current font and material.
            if (font && material)
            {
                label.font               = font;
                label.fontSharedMaterial = material;
                // Rebuilds the text mesh now rather than on the next update.
                label.ForceMeshUpdate();
            }
            else
            {
                SBDebug.LogError("Failed to localize font for label", label.gameObject.name);
            }
        }
        
        #endregion
    }
}
