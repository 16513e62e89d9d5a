/*
 * A hit, from a ball's collision or from a ball or beam touching a trigger collider, breaks the
 * block once: particles, sound, maybe a spell, then the block hides and the field is told.
 */
using UnityEngine;

// A block a ball or a laser beam breaks; it may drop a spell.
public class Block : MonoBehaviour {

    /// <summary>
    /// A spell drops when Random.value falls below this, about one block in four at 0.25.
    /// </summary>
    public float chance = 0.25f;
    private bool broken;

    /// <summary>
    /// Host counts blocks left with this.
    /// </summary>
    public virtual bool IsAlive () {
        return gameObject.activeSelf && !broken;
    }

    public void SetTrigger (bool on) {
        GetComponent<BoxCollider> ().isTrigger = on;
    }

    private void OnCollisionEnter (Collision collision) {
        if (collision.collider.CompareTag ("Ball"))
            Hit ();
    }

    /// <summary>
    /// Contacts come here when a powered ball's SetTrigger(true) makes the collider a trigger, or
    /// from the laser's trigger collider.
    /// </summary>
    private void OnTriggerEnter (Collider other) {
        if (other.CompareTag ("Ball") || other.GetComponent<LaserBeam> () != null)
            Hit ();
    }

    protected virtual void Hit () {
        // Blocks a second hit from repeating the effects.
        if (broken)
            return;
        broken = true;
        Vector3 pos = transform.position;
        Singleton<ParticleBlockManager>.Instance.InstantiateParticle (pos, PartticleType.BlockDestroy);
        SingletonPrefab<SoundManager>.Instance.PlayBlockDestroySound ();
        if (Random.value < chance)
            Singleton<SpellManager>.Instance.SpawRandomSpell (pos);
        gameObject.SetActive (false);
        Singleton<GameplayManager>.Instance.gameField.OnBlockDestroy ();
    }
}
