/*
 * Plays a win celebration in front of the gameplay camera. Each visible TextMeshPro character
 * flies from an offset, enlarged, transparent quad to its laid-out position, staggered per
 * character, with a particle burst for each character and a full-text burst afterwards while the
 * rays sprite fades in. Play parents the object to the camera and starts the coroutine. The
 * coroutine builds one paused DOTween sequence, pushes the start quads to the mesh, then plays the
 * sequence, whose OnUpdate uploads the edited vertex and colour arrays every frame.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class CeremonialYouWonAnimation : MonoBehaviour
    {
        public SpriteRenderer raysSprite;

        public TextMeshPro text;

        public ParticleSystem characterEffect;

        public ParticleSystem fullTextEffect;

        /// <summary>
        /// This array and the vertex array below are the mesh arrays of the first character's
        /// material; every tween writes into them directly.
        /// </summary>
        private Color32[] _vertexColors;

        private Vector3[] _vertexPositions;

        /// <summary>
        /// Stagger between characters: the character at index 9 starts at 9 × 0.05 = 0.45 s.
        /// </summary>
        private const float CHARACTER_DELAY = 0.05f;

        /// <summary>
        /// Together these shift each start quad right 2 and down 1 and grow it 2 wider and 4
        /// taller; a target rect at (0,0) sized 1×1 starts spanning x 2 to 5 and y −1 to 4.
        /// </summary>
        private const float CHARACTER_START_X_OFFSET = 2f;
        private const float CHARACTER_START_Y_OFFSET = -1f;
        private const float CHARACTER_START_SIZE_X_OFFSET = 2f;
        private const float CHARACTER_START_SIZE_Y_OFFSET = 4f;

        
        /// <summary>
        /// Kept hidden until Play activates it.
        /// </summary>
        public void Awake()
        {
            gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Needs a GameplayCameraEngine in the scene. Parenting to the camera at local z 1 keeps
        /// the animation in front of the view. The coroutine is returned so callers can yield on
        /// it.
        /// </summary>
        public Coroutine Play()
        {
            var cameraEngine = FindObjectOfType<GameplayCameraEngine>();
            var cam = cameraEngine.GetCamera();
            transform.parent = cam.transform;
            transform.localPosition = new Vector3(0, 0, 1);
            gameObject.SetActive(true);
            return StartCoroutine(AnimateTextRoutine());
        }

        private IEnumerator AnimateTextRoutine()
        {
            // ForceMeshUpdate fills textInfo before it is read. Scale zero hides the text while
            // its vertices are rewritten to start positions.
            text.ForceMeshUpdate();
            text.transform.localScale = Vector3.zero;
            yield return null;

            TMP_TextInfo textInfo = text.textInfo;
            // Reads characterInfo[0], so the text must contain at least one character.
            int materialIndex = textInfo.characterInfo[0].materialReferenceIndex;
            _vertexColors = textInfo.meshInfo[materialIndex].colors32;
            _vertexPositions = textInfo.meshInfo[materialIndex].vertices;

            var mainSequence = TweenFactory.GameplaySequence();
            var characterCount = textInfo.characterCount;

            for (int i = 0; i < characterCount; i++)
            {
                if (!textInfo.characterInfo[i].isVisible)
                {
                    continue;
                }

                var vertexIndex = textInfo.characterInfo[i].vertexIndex;
                // The delay uses i, so skipped invisible characters such as spaces still take up a
                // stagger slot.
                mainSequence.Insert(i * CHARACTER_DELAY, CreateCharacterAnimation(vertexIndex));
            }
            
            // With 10 characters the full-text effect fires at 0.5 s.
            mainSequence.InsertCallback(characterCount * CHARACTER_DELAY, () =>
            {
                fullTextEffect.Play(true);
            });
            
            // From makes the rays fade in from transparent to their current alpha over 0.3 s; the
            // 1.5 s interval is then appended after everything else.
            mainSequence.Join(raysSprite.DOFade(0, 0.3f).From());
            mainSequence.AppendInterval(1.5f);

            // Tweens only change the cached arrays; without this upload each frame the mesh would
            // not show the movement or fade.
            mainSequence.OnUpdate(() =>
            {
                text.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
                text.UpdateVertexData(TMP_VertexDataUpdateFlags.Vertices);
            });
            // Paused so nothing plays before the start quads reach the mesh.
            mainSequence.Pause();

            // The start quads and zero alpha written in CreateCharacterAnimation are uploaded
            // here, and one frame passes before the scale is restored, so the text never appears
            // at its final layout.
            text.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
            text.UpdateVertexData(TMP_VertexDataUpdateFlags.Vertices);
            yield return null;
            
            text.transform.localScale = Vector3.one;
            mainSequence.Play();
            yield return mainSequence.WaitForCompletion();

            // Regenerates the mesh from the text, replacing the tween-edited vertices with the
            // normal layout.
            text.ForceMeshUpdate();
            
        }
        
        /// <summary>
        /// The parameter is the character's first vertex index. The quad's vertices run
        /// bottom-left, top-left, top-right, bottom-right, so vertex 2 minus vertex 0 gives width
        /// and height.
        /// </summary>
        private Sequence CreateCharacterAnimation(int characterIndex)
        {
            float x = _vertexPositions[characterIndex].x;
            float y = _vertexPositions[characterIndex].y;
            float width = _vertexPositions[characterIndex + 2].x - _vertexPositions[characterIndex].x;
            float height = _vertexPositions[characterIndex + 2].y - _vertexPositions[characterIndex].y;
            var targetRect = new Rect(x, y, width, height);
            
            var startRect = new Rect(targetRect);
            startRect.position = targetRect.position + new Vector2(CHARACTER_START_X_OFFSET, CHARACTER_START_Y_OFFSET);
            startRect.size = targetRect.size + new Vector2(CHARACTER_START_SIZE_X_OFFSET, CHARACTER_START_SIZE_Y_OFFSET);
            
            // The start quad and zero alpha are written immediately; the caller uploads them
            // before playing.
            _vertexPositions[characterIndex].Set(startRect.xMin, startRect.yMin, 0f);
            _vertexPositions[characterIndex + 1].Set(startRect.xMin, startRect.yMax, 0);
            _vertexPositions[characterIndex + 2].Set(startRect.xMax, startRect.yMax, 0);
            _vertexPositions[characterIndex + 3].Set(startRect.xMax, startRect.yMin, 0);

            _vertexColors[characterIndex].a = 0;
            _vertexColors[characterIndex + 1].a = 0;
            _vertexColors[characterIndex + 2].a = 0;
            _vertexColors[characterIndex + 3].a = 0;
            
            var characterSequence = TweenFactory.GameplaySequence();

            // Each edge tweens separately from the start rect's fixed values: the left edge uses
            // OutBack over 0.3 s and the right edge OutElastic over 1 s, so the width keeps
            // settling after the left edge has landed.
            characterSequence.Join(DOTween.To(() => startRect.xMin, xMin =>
            {
                _vertexPositions[characterIndex].x = xMin;
                _vertexPositions[characterIndex + 1].x = xMin;
            }, targetRect.xMin, 0.3f).SetEase(Ease.OutBack));
            
            characterSequence.Join(DOTween.To(() => startRect.xMax, xMax =>
            {
                _vertexPositions[characterIndex + 2].x = xMax;
                _vertexPositions[characterIndex + 3].x = xMax;
            }, targetRect.xMax, 1f).SetEase(Ease.OutElastic, 0.1f));
            
            characterSequence.Join(DOTween.To(() => startRect.yMin, yMin =>
            {
                _vertexPositions[characterIndex].y = yMin;
                _vertexPositions[characterIndex + 3].y = yMin;
            }, targetRect.yMin, 0.3f));
            
            characterSequence.Join(DOTween.To(() => startRect.yMax, yMax =>
            {
                _vertexPositions[characterIndex + 1].y = yMax;
                _vertexPositions[characterIndex + 2].y = yMax;
            }, targetRect.yMax, 0.3f));
            
            // Alpha runs from 0 to 255 over 0.2 s, cast to byte for all four vertices.
            characterSequence.Join(DOTween.To(() => 0f, alpha =>
            {
                _vertexColors[characterIndex].a = (byte)alpha;
                _vertexColors[characterIndex + 1].a = (byte)alpha;
                _vertexColors[characterIndex + 2].a = (byte)alpha;
                _vertexColors[characterIndex + 3].a = (byte)alpha;
            }, 255f, 0.2f));

            
            // One shared characterEffect is moved to this character's centre and replayed, so each
            // character's start repositions it in turn.
            characterSequence.InsertCallback(0f, () =>
            {
                characterEffect.transform.localPosition = targetRect.center;
                characterEffect.Play(true);
            });

            return characterSequence;
        }
        
    }
}
