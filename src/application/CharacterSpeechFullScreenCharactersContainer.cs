/*
 * Unity component exposing six public TutorialCharacter fields, set in the editor, so code can
 * reach each character by its field.
 */
using UnityEngine;

namespace fenlevio.application {
    public class CharacterSpeechFullScreenCharactersContainer : MonoBehaviour {
        public TutorialCharacter raccoon;
        public TutorialCharacter bunny;
        public TutorialCharacter seaLion;
        public TutorialCharacter pigeon;
        public TutorialCharacter beaver;
        public TutorialCharacter poodle;
    }
}
