/*
 * Ranks every PlayerData in the scene by Z each frame and publishes a rank-to-descriptor map for
 * the scoreboard. PlayerDescriptor pairs a player object with its PlayerData and a bot flag, and
 * is made only through GetForPlayer or GetForBot.
 */
using Planes.Player;
using Planes.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Planes.Game
{
    public class PlayerDescriptor
    {
        public GameObject gameObject;
        public PlayerData playerData;
        public bool isBot;

        private PlayerDescriptor(GameObject gameObject, PlayerData playerData, bool isBot)
        {
            this.gameObject = gameObject;
            this.playerData = playerData;
            this.isBot = isBot;
        }

        public static PlayerDescriptor GetForPlayer(GameObject player)
        {
            return new PlayerDescriptor(player, player.GetComponent<PlayerData>(), false);
        }

        public static PlayerDescriptor GetForBot(GameObject bot)
        {
            return new PlayerDescriptor(bot, bot.GetComponent<PlayerData>(), true);
        }

        public override string ToString()
        {
            // Identifies the descriptor by the wrapped object's instance ID.
            return "PlayerDescriptor(" + this.gameObject.GetInstanceID() + ")";
        }
    }

    public class RankingController: MonoBehaviour
    {
        [SerializeField] private bool localPlayerInTop = false;
        private Dictionary<PlayerData, PlayerDescriptor> descriptors = new Dictionary<PlayerData, PlayerDescriptor>();

        /// <summary>
        /// Keys are ranks starting at 1 and can skip: with capacity 5 and the local player ninth,
        /// the keys are 1 to 5 and 9.
        /// </summary>
        public Dictionary<int, PlayerDescriptor> PlayersToDisplayInScoreboard { get; private set; }

        private void Awake()
        {
            PlayersToDisplayInScoreboard = new Dictionary<int, PlayerDescriptor>();
        }

        /// <summary>
        /// Ranks every player by distance along Z, furthest first. The top ranks fill the scoreboard,
        /// and the local player is added under its own rank when it is not among them.
        /// </summary>
        private void Update()
        {
            PlayersToDisplayInScoreboard.Clear();
            // The flag is reset so that a local player who dropped out of the top ranks is listed
            // again below them.
            localPlayerInTop = false;
            // Ties in Z keep the order FindObjectsOfType returned, because OrderByDescending is a
            // stable sort.
            List<PlayerData> ranked = FindObjectsOfType<PlayerData>().OrderByDescending(player => player.GetPosition().z).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                PlayerDescriptor descriptor = GetDescriptor(ranked[i]);
                if (i < ScoreboardController.scoreboardCapacity)
                {
                    PlayersToDisplayInScoreboard[i + 1] = descriptor;
                    // Once a non-bot is in the top ranks, no lower non-bot is added.
                    localPlayerInTop |= !descriptor.isBot;
                }
                else if (!descriptor.isBot && !localPlayerInTop)
                {
                    PlayersToDisplayInScoreboard[i + 1] = descriptor;
                }
            }
        }

        // One descriptor per player, kept across frames.
        private PlayerDescriptor GetDescriptor(PlayerData player)
        {
            if (!descriptors.ContainsKey(player))
            {
                // Only the tag Player makes a non-bot descriptor; every other tag makes a bot.
                descriptors[player] = player.tag == "Player" ? PlayerDescriptor.GetForPlayer(player.gameObject) : PlayerDescriptor.GetForBot(player.gameObject);
            }
            return descriptors[player];
        }
    }
}
