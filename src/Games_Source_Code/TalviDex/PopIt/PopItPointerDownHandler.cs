/*
 * Reacts to a press on the pop-it button held by this object's first child: if its toggle is still
 * off, it plays a pop sound and passes the press on to PopItButton.OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace CalveNor.TalviDex.PopIt
{
    public class PopItPointerDownHandler : MonoBehaviour, IPointerDownHandler
    {
        private PopItButton button;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!button.toggle.isOn)
            {
                string audioClipName = AudioManager.Instance.soundEffectsSubstitutePopItPress[0];
                int randomIndex = Random.Range(1, AudioManager.Instance.soundEffectsSubstitutePopItPress.Count);
                // Entry 0 is the default clip; with even odds it is swapped for a random entry
                // from index 1 to the last, since the int Random.Range excludes its upper bound.
                if (Random.Range(0, 2) != 1)
                {
                    audioClipName = AudioManager.Instance.soundEffectsSubstitutePopItPress[randomIndex];
                }
                AudioManager.Instance.Play(Resources.Load<AudioClip>(audioClipName), 1f, 0.15f, 0.2f);
                button.OnClick();
            }

        }



        private void Start()
        {
            // The first child is expected to carry the PopItButton.
            button = transform.GetChild(0).GetComponent<PopItButton>();
        }
    }

}
