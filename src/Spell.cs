/*
 * Falling power-up. When it hits the Player-tagged paddle during play, it activates its spellType
 * through SpellManager, plays a good or bad pickup sound and destroys itself.
 */
using UnityEngine;

public class Spell : MonoBehaviour
{
    public SpellType spellType;
    public bool isGoodSpell;
	
    // Проработать отдельно случай со спелами
    public void OnCollisionEnter (Collision collision)
    {
        if (Singleton<GameplayManager>.Instance. gameState == GameState.Play && collision.collider.CompareTag ("Player"))
        {
            Singleton<SpellManager>.Instance.OnActivate (spellType);
            SingletonPrefab<SoundManager>.Instance.PlaySpellTakenSound (isGoodSpell);
            Destroy (gameObject);
        }
    }
}
