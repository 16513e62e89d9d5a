using UnityEngine;

// A metal block: clangs and never breaks, so the win check skips it.
public class BlockMetal : Block {

    public override bool IsAlive () {
        return false;
    }

    protected override void Hit () {
        Singleton<ParticleBlockManager>.Instance.InstantiateParticle (transform.position, PartticleType.MetalCollision);
        SingletonPrefab<SoundManager>.Instance.PlayBlockMetalSound ();
    }
}
