/*
 * Spawns one-shot particle effects at a world position under the shared parent transform. The
 * prefab is chosen by particle type, and each spawned effect is destroyed after destroyTime
 * seconds.
 */
using UnityEngine;

public class ParticleBlockManager : Singleton<ParticleBlockManager>
{
    // Партент обьекта спагна партиклов
    public Transform parent;

    // все виды партиклов
    public ParticleSystem particleShieldDestroy;
    public ParticleSystem particleChainDestroy;
    public ParticleSystem particleBlockDestroy;
    public ParticleSystem particleMetalCollision;

    // Время уничтожения в игре
    public float destroyTime = 2;

    public void InstantiateParticle(Vector3 pos, PartticleType type)
    {
        ParticleSystem particle;
        switch (type)
        {
            case PartticleType.ChainDestroy:
                particle = Instantiate(particleChainDestroy, parent);
                break;
            case PartticleType.ShieldDestroy:
                particle = Instantiate(particleShieldDestroy, parent);
                break;
            case PartticleType.MetalCollision:
                particle = Instantiate(particleMetalCollision, parent);
                break;
            // BlockDestroy, and any type not matched above, fall through to the block-destroy
            // prefab.
            default:
                particle = Instantiate(particleBlockDestroy, parent);
                break;
        }

        particle.transform.position = pos;
        // Looping is switched off on the copy so the effect plays once; with the default
        // destroyTime of 2 the object is removed two seconds after Play.
        particle.loop = false;
        particle.Play();
        Destroy(particle.gameObject, destroyTime);
    }
}
