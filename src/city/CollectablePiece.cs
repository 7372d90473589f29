/*
 * Renders one puzzle-shaped collectable as a UI Image whose material crops a shared multichannel
 * texture to this piece's grid cell and tints it by rarity and state. ShowData or CopyFrom store
 * the data. SetupStateMaterial then builds a per-piece material copy and computes texture scale
 * and offset, and ChangeState sets shader colors and blend values, either at once or through a
 * returned tween sequence. SetupStateMaterial must run before ChangeState, which writes to
 * puzzleMaterial.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    [ExecuteInEditMode]
    public class CollectablePiece : MonoBehaviour, INotifiablePooledBehaviour
    {
        [Header("Item Settings")]
        public Image imageOutput;
        public CollectionsRarity rarity;
        public CollectablePieceState state;
        public CollectablePiecePosition position;
        public CollectablePieceSize size;
        public RectTransform puzzleRect;

        [HideInInspector] public Material puzzleMaterial;

        [HideInInspector] public CollectablePieceViewUIConfigEntry puzzleViewUIConfig;
        [HideInInspector] public CollectablePieceRarityUIConfigEntry puzzleRarityUIConfig;

        [HideInInspector] public int row;
        [HideInInspector] public int column;
        public Texture puzzleTexture;

        [HideInInspector] public CollectablePieceUIConfig uiConfig;

        [SerializeField, HideInInspector] public float puzzleStrength;

        public void ShowData(
            CollectionsRarity rarity,
            bool collected,
            bool claimed,
            int column,
            int row,
            Texture puzzleTexture,
            CollectablePieceUIConfig uiConfig)
        {
            this.row = row;
            this.column = column;
            this.puzzleTexture = puzzleTexture;
            this.uiConfig = uiConfig;
            
            SetRarity(rarity);
            // Claimed takes precedence over collected, so claimed with collected false still gives
            // Claimed; only when neither flag is set is the state Available.
            state = claimed
                ? CollectablePieceState.Claimed
                : collected
                    ? CollectablePieceState.Collected
                    : CollectablePieceState.Available;
            
            SetupStateMaterial();
            ChangeState(state);
        }
        
        public void OnSpawned()
        {
            
        }

        private void SetRarity(CollectionsRarity rarity)
        {
            this.rarity = rarity;
        }

        private void SetupStateMaterial()
        {
            // List.Find returns null when no entry matches this size and position, and the
            // sizeDelta line below then throws.
            puzzleViewUIConfig = uiConfig.GetDescriptionForItemView(size, position);
            puzzleRarityUIConfig = uiConfig.GetDescriptionForItemRarity(rarity);
            // Instantiating gives each piece its own material, so the SetFloat and SetColor calls
            // below leave the config's material and other pieces unchanged.
            puzzleMaterial = Instantiate(uiConfig.puzzleMaterial);

            puzzleRect.sizeDelta = new Vector2(puzzleRect.sizeDelta.x, puzzleViewUIConfig.height);
            puzzleRect.pivot = new Vector2(puzzleRect.pivot.x, puzzleViewUIConfig.pivotY);
            puzzleRect.anchorMax = new Vector2(puzzleRect.pivot.x, puzzleViewUIConfig.pivotY);
            puzzleRect.anchorMin = new Vector2(puzzleRect.pivot.x, puzzleViewUIConfig.pivotY);
            puzzleRect.anchoredPosition = new Vector2(puzzleRect.anchoredPosition.x, puzzleViewUIConfig.offsetY);

            // With the default scales this is 256 / 1280 = 0.2, the UV width of one grid cell.
            var puzzlePixelScale = (float)(uiConfig.puzzlePixelScale / uiConfig.gridPixelScale);

            const int gridItemsPerColumn = 4;
            
            var scaleX = puzzlePixelScale;
            var scaleY = puzzleViewUIConfig.height / uiConfig.gridPixelScale;

            var votherX = scaleX;
            var votherY = (float)(puzzleViewUIConfig.offsetY / uiConfig.gridPixelScale);

            // Even rows give 1 and odd rows give 0; the value goes to the shader as _RowLerp.
            var rowLerp = row % 2 != 0 ? 0 : 1;
            
            switch (puzzleViewUIConfig.position)
            {
                case CollectablePiecePosition.Top:
                    votherY = 1 - scaleY;
                    break;
                case CollectablePiecePosition.MiddleTop:
                    // MiddleTop subtracts the full extra height and adds the base offset from
                    // offsetY / gridPixelScale, while MiddleBottom below adds that offset without
                    // subtracting anything.
                    votherY = (float)(puzzlePixelScale * (gridItemsPerColumn - (float)row) - (scaleY - puzzlePixelScale) + votherY);
                    break;
                case CollectablePiecePosition.Middle:
                    // Worked case for row 1, a height of 384 and the default scales: scaleY is
                    // 0.3, so 0.2 * (4 - 1) - (0.3 - 0.2) * 0.5 = 0.55, which centres the taller
                    // region on the cell.
                    votherY = (float)(puzzlePixelScale * (gridItemsPerColumn - (float)row) - (scaleY - puzzlePixelScale) * 0.5f);
                    break;                
                case CollectablePiecePosition.Bottom:
                    votherY = 0.0f;
                    break;  
                case CollectablePiecePosition.MiddleBottom:
                    votherY = (float)(puzzlePixelScale * (gridItemsPerColumn - (float)row) + votherY);
                    break;
            }
            
            puzzleMaterial.SetTextureScale("_MultichannelTex", new Vector2(scaleX, scaleY));
            // The horizontal offset steps one cell per column, so with the defaults column 3
            // starts at 0.6.
            puzzleMaterial.SetTextureOffset("_MultichannelTex", new Vector2(votherX * column, votherY));
            puzzleMaterial.SetInt("_RowLerp", rowLerp);
            imageOutput.material = puzzleMaterial;
        }
        
        public Sequence ChangeState(CollectablePieceState newState, bool animated = false, float duration = 0.5f)
        {
            // Without animation no sequence is built and null is returned, so callers must check
            // for null before chaining.
            var sequenceIn = animated ? TweenFactory.UISequence() : null;

            puzzleMaterial.SetTexture("_PuzzleTex", puzzleTexture);
            
            // GetDescriptionForItemState returns null when the config has no entry for the state,
            // and this line then throws.
            puzzleStrength = uiConfig.GetDescriptionForItemState(newState).puzzleStrength;
            puzzleMaterial.SetFloat("_PuzzleStrength", puzzleStrength);
            puzzleMaterial.SetTexture("_RarityTex", puzzleRarityUIConfig.rarityPattern);
            
            var collected = 0.0f;
            var revealed = 0.0f;

            var tintColor = Color.white;
            var bgColor = Color.white;

            // Available uses the rarity tint and background, with both blend values at 0.
            // Collected uses the grayscale tint and a white background, with only the collected
            // value at 1. Claimed keeps white for both colors, with both values at 1.
            if (newState == CollectablePieceState.Available)
            {
                collected = 0.0f;
                revealed = 0.0f;
                
                tintColor = puzzleRarityUIConfig.rarityTintColor;
                bgColor = puzzleRarityUIConfig.rarityBgColor;
            }
            else
            {
                collected = 1.0f;

                if (newState == CollectablePieceState.Collected)
                {
                    revealed = 0.0f;
                    
                    tintColor = uiConfig.grayscaleColor;
                }
                else
                {
                    revealed = 1.0f;
                }
            }

            if (animated)
            {
                // When animated, state changes only when the sequence completes, so reading state
                // mid-tween still returns the old value; the float tweens start from the
                // material's current values.
                sequenceIn
                    .Insert(0, puzzleMaterial.DOColor(tintColor,"_TintColor",duration))
                    .Insert(0, puzzleMaterial.DOColor(bgColor,"_BgColor",duration))
                    .Insert(0, DOTween.To(x => puzzleMaterial.SetFloat("_Collected", x), puzzleMaterial.GetFloat("_Collected"), revealed, duration))
                    .Insert(0, DOTween.To(x => puzzleMaterial.SetFloat("_Revealed", x), puzzleMaterial.GetFloat("_Revealed"), collected, duration))
                    .OnComplete(() => { state = newState; });
            }
            else
            {
                puzzleMaterial.SetFloat("_Collected", revealed);
                puzzleMaterial.SetFloat("_Revealed", collected);
                
                puzzleMaterial.SetColor("_TintColor", tintColor);
                puzzleMaterial.SetColor("_BgColor", bgColor);

                this.state = newState;
            }

            return sequenceIn;
        }
        
        public void CopyFrom(CollectablePiece copy)
        {
            // The copied state is passed to ChangeState below, so every shader value is derived
            // again from the copied fields on a fresh material rather than shared with the source.
            this.state = copy.state;
            this.row = copy.row;
            this.column = copy.column;

            this.puzzleTexture = copy.puzzleTexture;

            this.uiConfig = copy.uiConfig;

            this.position = copy.position;
            this.size = copy.size;

            this.SetRarity(copy.rarity);
            
            this.SetupStateMaterial();
            this.ChangeState(state);
        }
    }
}
