/// <summary>
/// Kinds of particle effect: block, chain and shield destruction, and metal collision.
/// </summary>
public enum PartticleType { BlockDestroy, ChainDestroy, ShieldDestroy, MetalCollision }
