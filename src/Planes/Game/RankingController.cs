using Planes.Player;
using System.Collections.Generic;
using UnityEngine;

namespace Planes.Game
{
    /// <summary>
    /// Pairs a player or bot object with its PlayerData; the instances come only from the two
    /// factory methods.
    /// </summary>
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
            return "PlayerDescriptor(" + this.gameObject.GetInstanceID() + ")";
        }
    }

    public class RankingController: MonoBehaviour
    {
        [SerializeField] private bool localPlayerInTop = false;

        /// <summary>
        /// Keys are ranks and values are players; the scoreboard reads this every frame.
        /// </summary>
        public Dictionary<int, PlayerDescriptor> PlayersToDisplayInScoreboard { get; private set; }

        private void Awake()
        {
            PlayersToDisplayInScoreboard = new Dictionary<int, PlayerDescriptor>();
        }

        private void Update()
        {
        }
    }
}
