/*
 * Drops spell pickups and applies their effects. SpawRandomSpell draws a spell type by weight and
 * instantiates the matching prefab under parent, while OnActivate maps a type to a change on the
 * gamefield, its player or each ball. Awake caches the gamefield from GameplayManager, whose
 * instance must already exist by then.
 */
using UnityEngine;

public class SpellManager : Singleton<SpellManager> {

	public Spell[] spells;
    public System.Collections.Generic.Dictionary<SpellType, int> weights;

    public Transform parent;

	private Gamefield gamefield;

	private void Awake(){
		gamefield = GameplayManager.Instance.gameField;

        InitWieights();
    }

    private void InitWieights()
    {
        // The weights add up to 97, so Death, at 2, comes up about 2 times in 97 draws and each
        // type weighted 15 about 15 in 97.
        weights = new System.Collections.Generic.Dictionary<SpellType, int>();
        weights.Add(SpellType.DoubleBall, 5);
        weights.Add(SpellType.TrippleBall, 5);
        weights.Add(SpellType.BigBall, 10);
        weights.Add(SpellType.PowerBall, 5);

        weights.Add(SpellType.SpeedDown, 15);
        weights.Add(SpellType.SpeedUp, 15);
        weights.Add(SpellType.IncrSize, 15);
        weights.Add(SpellType.DecrSize, 15);
        weights.Add(SpellType.Laser, 5);
        weights.Add(SpellType.Magnit, 3);
        weights.Add(SpellType.Death, 2);
        weights.Add(SpellType.FreezeZone, 2);
    }

	public void SpawRandomSpell( Vector3 spawnPoint ){
        var r = WeightedRandomizer.From(weights).TakeOne();

        // Only the first spell whose type matches is spawned; if none matches, nothing appears.
        for ( int i = 0 ; i < spells.Length; i++){
			if (r == spells[i].spellType) {
                Instantiate(spells[i].gameObject, spawnPoint, Quaternion.identity, parent);

				break;
			}
		}
	}

	/// <summary>
	/// A type with no case here has no effect.
	/// </summary>
	public void OnActivate(SpellType spellType){
		switch (spellType) {
        case SpellType.Death:
            gamefield.ClaimLife();
            break;
		case SpellType.IncrSize:
			gamefield.player.IncreaseWidth ();
			break;
		case SpellType.DecrSize:
			gamefield.player.DecreaseWidth ();
			break;
		case SpellType.Magnit:
			// Timed effects are stopped by name before being started again, so a second pickup
			// restarts the effect instead of running two copies at once.
			gamefield.player.StopCoroutine ("SetMagnit");
			gamefield.player.StartCoroutine ("SetMagnit", 10);
			break;
		case SpellType.Laser:
			gamefield.player.ShowLaser();
			gamefield.player.StopCoroutine ("SetLaser");
			gamefield.player.StartCoroutine ("SetLaser", 10);
			break;
		case SpellType.DoubleBall:
			// Every ball is cloned first, and UpdateBalls runs once after the loop.
			for (int i = 0; i < gamefield.balls.Count; i++)
				gamefield.balls [i].Clone (1);
			gamefield.UpdateBalls ();
			break;
		case SpellType.TrippleBall:
			for (int i = 0; i < gamefield.balls.Count; i++)
				gamefield.balls [i].Clone (2);
			gamefield.UpdateBalls ();
			break;
		case SpellType.BigBall:
			gamefield.balls.ForEach (delegate (Ball ball) {
				ball.StopCoroutine ("SetBigger");
				ball.StartCoroutine ("SetBigger", 10);
			});
			break;
        case SpellType.PowerBall:
            gamefield.balls.ForEach(delegate (Ball ball) {
                ball.StopCoroutine("SetPowerBall");
                ball.StartCoroutine("SetPowerBall", 10);
            });
            break;
        case SpellType.SpeedUp:
			gamefield.balls.ForEach (delegate(Ball ball) {
				ball.StopCoroutine ("SpeedUp");
				ball.StartCoroutine ("SpeedUp", 10);
			});
			break;
		case SpellType.SpeedDown:
			gamefield.balls.ForEach (delegate(Ball ball) {
				ball.StopCoroutine ("SpeedDown");
				ball.StartCoroutine ("SpeedDown", 10);
			});
			break;
		case SpellType.FreezeZone:
			// Here the effect is restarted on the gamefield itself, not on the player or the
			// balls.
			gamefield.StopCoroutine ("SetupFreezeZone");
			gamefield.StartCoroutine ("SetupFreezeZone", 10);
			break;
		}
	}

}
