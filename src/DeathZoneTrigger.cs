/*
 * Handles objects that fall off the field during play. Extra balls are removed from the field's
 * ball list and deactivated. When the last ball falls it costs a life through ClaimLife. Falling
 * spells are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Helpers;

public class DeathZoneTrigger : MonoBehaviour
{
    private Gamefield gamefielLink;

    private void Awake()
    {
        // Cached once, so GameplayManager and its gameField must already exist when this Awake
        // runs.
        gamefielLink = Singleton<GameplayManager>.Instance.gameField;
    }

    // Колайдер для смерти шариков после падения с поля
    public void OnTriggerEnter(Collider other)
    {
        if (Singleton<GameplayManager>.Instance.gameState == GameState.Play)
        {

            if (other.CompareTag("Ball"))
            {
                if (gamefielLink.balls.Count > 1)
                {
                    gamefielLink.balls.Remove(other.GetComponent<Ball>());
                    other.gameObject.SetActive(false);
                }
                else if (gamefielLink.balls.Count <= 1)
                {
                    // The last ball is neither removed from the list nor deactivated here.
                    gamefielLink.ClaimLife();
                }
            }
            else if (other.CompareTag("Spell"))
            {
                Destroy(other.gameObject);
            }
        }
    }
}
