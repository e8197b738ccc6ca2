/*
 * Unity component that holds a player's name and exposes the position, yaw and an identifier of
 * its game object; the name is copied to a UI text once in Start, so Username must be set before
 * then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Planes.Player
{


    public class PlayerData : MonoBehaviour
    {
        [SerializeField] Text usernameText;
        public string Username { get; set; }
        private int instanceId;

        private void Awake()
        {
            // Cached in Awake, so GetID returns the real value from then on, before Start runs.
            instanceId = gameObject.GetInstanceID();
        }

        void Start()
        {
            usernameText.text = Username;
        }

        public int GetID()
        {
            return instanceId;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public float GetRotation()
        {
            // Only the yaw is reported, as Unity's Euler angle in degrees from 0 up to 360.
            return transform.rotation.eulerAngles.y;
        }


    }

}
