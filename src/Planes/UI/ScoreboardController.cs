/*
 * Keeps a set of UI slots in step with RankingController's rank map while enabled. Each frame it
 * passes new ranks to slots whose player is still listed, instantiates fading-in slots for
 * newcomers, and fades and forgets slots whose player dropped off. DisableScoreboard stops updates
 * and asks every tagged slot to destroy itself.
 */
using Planes.Game;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Planes.UI
{
    public class ScoreboardController: MonoBehaviour
    {
        /// <summary>
        /// RankingController fills this many top ranks before it adds any lower-ranked non-bot.
        /// </summary>
        public const int scoreboardCapacity = 5;

        [SerializeField] private GameObject scoreboardSlot;
        [SerializeField] private Transform scoreboardTransform;
        [SerializeField] private RankingController rankingController;

        private List<ScoreboardSlotController> scoreboardSlots;
        /// <summary>
        /// Off until EnableScoreboard is called; while off, Update leaves the slots untouched.
        /// </summary>
        private bool shouldUpdateScoreboard = false;

        private void Awake()
        {
            scoreboardSlots = new List<ScoreboardSlotController>();
        }

        private void Update()
        {
            if (this.shouldUpdateScoreboard)
            {
                UpdateScoreboard();
            }
        }

        private void UpdateScoreboard()
        {
            // This is the same dictionary that RankingController clears and refills in its Update,
            // so it reads the ranking as of its last refill.
            var playersToDisplayInScoreboard = rankingController.PlayersToDisplayInScoreboard;

            foreach (var playerWithRanking in playersToDisplayInScoreboard)
            {
                PlayerDescriptor playerDescriptor = playerWithRanking.Value;

                // The match is by PlayerData ID, not reference, here and, through the same lookup,
                // when fading below, so a new descriptor for the same player reuses and keeps its slot.
                var existingPlayerSlot = GetPlayerScoreboardSlot(playerDescriptor);

                if (existingPlayerSlot != null)
                {
                    // Only the new rank is passed to an existing slot.
                    existingPlayerSlot.UpdateRanking(playerWithRanking.Key);
                }
                else
                {
                    // Create new slot for the player
                    CreateNewSlot(playerDescriptor, playerWithRanking.Key);
                }
            }

            // Fade away players that aren't in the scoreboard anymore
            List<ScoreboardSlotController> slotsOutOfScoreboard = this.scoreboardSlots
                .Where(slot => !playersToDisplayInScoreboard.Values.Any(descriptor => GetPlayerScoreboardSlot(descriptor) == slot))
                .ToList();

            foreach (var slot in slotsOutOfScoreboard)
            {
                slot.PlayFadeAwayAnimation();
            }

            // Dropped slots leave the list here, but PlayFadeAwayAnimation is the only call made
            // on their objects.
            this.scoreboardSlots.RemoveAll(controller => slotsOutOfScoreboard.Contains(controller));
        }

        private ScoreboardSlotController GetPlayerScoreboardSlot(PlayerDescriptor playerDescriptor)
        {
            // No slots means no match; the caller then creates a new slot.
            if (this.scoreboardSlots.Count <= 0)
            {
                return null;
            }

            return this.scoreboardSlots.FirstOrDefault(slot => slot.PlayerDescriptor.playerData.GetID() == playerDescriptor.playerData.GetID());
        }

        private void CreateNewSlot(PlayerDescriptor playerDescriptor, int rank)
        {
            GameObject instantiatedSlot = Instantiate(scoreboardSlot, Vector3.zero, Quaternion.identity, scoreboardTransform);
            var controller = instantiatedSlot.GetComponent<ScoreboardSlotController>();
            controller.SetRanking(playerDescriptor, rank);
            this.scoreboardSlots.Add(controller);
            // Activation comes after SetRanking and registration, so the slot's first active frame
            // already has its player and rank.
            instantiatedSlot.SetActive(true);
            // The slot prefab needs an Animation component holding both fade-in clips, one for
            // bots and one for the non-bot player.
            if (playerDescriptor.isBot)
            {
                instantiatedSlot.GetComponent<Animation>().Play("SlotFadeInAnimation");
            }
            else
            {
                instantiatedSlot.GetComponent<Animation>().Play("SlotFadeInAnimationPlayer");
            }
        }

        public void EnableScoreboard()
        {
            this.shouldUpdateScoreboard = true;
        }

        public void DisableScoreboard()
        {
            this.shouldUpdateScoreboard = false;
            // Clearing the list first and then searching by tag also reaches slots that already
            // left the list, such as fading ones, as long as they are still active and tagged
            // ScoreboardSlot.
            this.scoreboardSlots.Clear();
            foreach (var slot in GameObject.FindGameObjectsWithTag("ScoreboardSlot"))
            {
                var slotController = slot.GetComponent<ScoreboardSlotController>();
                slotController.SelfDestroy();
            }
        }
    }
}
