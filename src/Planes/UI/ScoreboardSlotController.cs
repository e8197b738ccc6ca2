/*
 * One row of a ranked scoreboard: it shows a player's rank and name, picks a background by rank,
 * and slides itself vertically to the row that matches its rank. SetRanking must come first,
 * because it sets the descriptor and username that later UpdateRanking calls reuse, and it places
 * the slot instantly. UpdateRanking refreshes the display and, when the rank changes, animates the
 * move through the MoveSlot coroutine.
 */
using System.Collections;
using Planes.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Planes.UI
{
    public class ScoreboardSlotController : MonoBehaviour
    {
        [SerializeField] private Sprite[] backgrounds;
        [SerializeField] private Image background;
        /// <summary>
        /// Vertical spacing between rows in local units: rank 1 sits at y 0 and each lower rank
        /// sits 37.5 further down.
        /// </summary>
        private const float offsetY = -37.5f;

        [HideInInspector] public PlayerDescriptor PlayerDescriptor;
        [SerializeField] private Text usernameInfo;
        [SerializeField] private Text rankInfo;
        [SerializeField] private Text levelInfo;
        private int lastRank;
        private int currentRank;

        private const int maxLengthUsername = 24;
        private const float speedMovement = 5;
        private const float fadeAwayDuration = 0.5f;
        private string username;

        private void Update()
        {
        }

        public void SetRanking(PlayerDescriptor playerDescriptor, int rank)
        {
            PlayerDescriptor = playerDescriptor;
            lastRank = rank;
            currentRank = rank;
            username = PlayerDescriptor.playerData.Username;

            transform.localPosition = GetPositionToMoveTo();

            UpdateSpriteBackground();
            UpdateInfo();
        }

        public void UpdateSpriteBackground()
        {
            if (currentRank >= 1 && currentRank <= 3)
            {
                // Ranks 1 to 3 use sprites 0 to 2; every other rank, including 0 or a negative
                // value, uses index 3, so the array needs at least four sprites.
                background.sprite = backgrounds[currentRank -1];
            }
            else
            {
                background.sprite = backgrounds[3];


            }
        }

        public void UpdateRanking(int newRank)
        {
            lastRank = currentRank;
            currentRank = newRank;

            UpdateSpriteBackground();
            UpdateInfo();

            if (currentRank != lastRank)
            {
                // A bot ranked beyond the visible capacity gets its new text but keeps its current
                // position.
                if (PlayerDescriptor.isBot && currentRank > ScoreboardController.scoreboardCapacity)
                {
                    return;
                }

                // Stopping any running move first keeps two coroutines from lerping the same
                // transform toward different targets.
                StopAllCoroutines();
                StartCoroutine(MoveSlot());
            }
        }

        private void UpdateInfo()
        {
            rankInfo.text = currentRank.ToString();
            usernameInfo.text = username;
        }

        public void PlayFadeAwayAnimation()
        {
            GetComponent<Animation>().Play("SlotFadeAwayAnimation");
            // Destruction is delayed by the fade duration so the animation can play out first.
            Destroy(gameObject, fadeAwayDuration);
        }

        public void SelfDestroy()
        {
            gameObject.SetActive(false);

            StopAllCoroutines();
            Destroy(gameObject);
        }

        private Vector3 GetPositionToMoveTo()
        {
            // Every rank beyond capacity shares the row just below the last visible one; for
            // example, with a capacity of 5, rank 3 goes to y -75 and rank 8 goes to y -187.5.
            float newY = (currentRank <= ScoreboardController.scoreboardCapacity) ? (currentRank - 1) * offsetY : ScoreboardController.scoreboardCapacity * offsetY;

            return new Vector3(0, newY, 0);
        }

        private IEnumerator MoveSlot()
        {
            Vector3 targetPosition = GetPositionToMoveTo();

            while (Vector3.Distance(transform.localPosition, targetPosition) > 0.2f)
            {
                // Each frame covers about deltaTime times 5 of the remaining distance, which eases
                // the motion out; the loop ends within 0.2 units, where the position snaps exactly
                // to the target.
                transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * speedMovement);
                yield return null;
            }

            transform.localPosition = targetPosition;
        }
    }
}
