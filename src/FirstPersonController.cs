using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// The player's controller as the level uses it: whether the game is lost or won.
    /// </summary>
    public class FirstPersonController : MonoBehaviour
    {
        public bool gameOver;
        public bool wonGame;

        public void GameOver()
        {
            gameOver = true;
        }
    }
}
