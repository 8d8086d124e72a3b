/*
 * Tracks the car's life points. Start waits until MaxLifePoints is assigned and then adds it to
 * initLifePoints. RecieveDamage subtracts points based on the car's X velocity, and
 * CheckLifePoints calls Die once life reaches zero, which raises onLoseByLife and switches the
 * level to its lose state.
 */
using UnityEngine;
using System.Collections;

public class HealthController : MonoBehaviour {

	float maxLifePoints;
	public int initLifePoints;
	float currentLifePoints;
	
	bool maxLifeSetted;
	bool dying;

	//Frenada de 1 punto de vida
	public int minSpeedLifePoint = -5;
	//Impacto frontal de 10 puntos de vida
	public int maxSpeedLifePoint = 9;

	#region events

	/// <summary>
	/// Starts with an empty handler, so it can be raised without a null check.
	/// </summary>
	public System.Action onLoseByLife = delegate() {};

	#endregion

	#region PropiedadesPrivadas
	public float MaxLifePoints{
		get
		{
			return maxLifePoints;
		}
		set
		{
			maxLifeSetted = true;
			maxLifePoints = value;
		}
	}
	
	public float CurrentLifePoints{
		get
		{
			if(currentLifePoints < 0)
				currentLifePoints = 0;
			return currentLifePoints;
		}
		set
		{
			currentLifePoints = value;
			if(currentLifePoints < 0)
				currentLifePoints = 0;
		}
	}
	#endregion

    /// <summary>
    /// Polls every frame until the MaxLifePoints setter raises the flag. For example,
    /// initLifePoints 10 with MaxLifePoints set to 5 gives a current and maximum life of 15.
    /// </summary>
    IEnumerator Start()
    {
        SingletonManager.Instance.healthController = this;

        currentLifePoints = initLifePoints;        

        //Cuando establezcan la vida máxima, se cambia y añade a la vida actual
        while (!maxLifeSetted)
        {
            yield return new WaitForSeconds(0f);
        }

        currentLifePoints += maxLifePoints;
        maxLifePoints = currentLifePoints; 
	}
	
	public void Die(){
        // sonido choque coche
        if (SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing)
        {
            dying = true;
            onLoseByLife();
            SingletonManager.Instance.soundController.PlayExplodeCar();
            SingletonManager.Instance.levelController.SwitchState(LevelController.LevelState.loseGame);
        }
	}
	
	public void RecieveDamage(CollisionDetection.Colliders thatCollider){

		SingletonManager.Instance.soundController.PlayHitCar();

		switch(thatCollider){
		case CollisionDetection.Colliders.Front:
            // Damage is the rounded magnitude of the X velocity clamped to the two limits: a
            // velocity of 12 costs 9, -7 costs 5, and 3.4 costs 3.
            currentLifePoints -= Mathf.RoundToInt(Mathf.Abs(Mathf.Clamp(SingletonManager.Instance.carController.myRB.velocity.x, minSpeedLifePoint, maxSpeedLifePoint)));
			break;
		case CollisionDetection.Colliders.Back:
            currentLifePoints -= Mathf.RoundToInt(Mathf.Abs(Mathf.Clamp(SingletonManager.Instance.carController.myRB.velocity.x, minSpeedLifePoint, maxSpeedLifePoint)));
			break;
		case CollisionDetection.Colliders.Top:
			currentLifePoints = 0;
			break;
		}
		CheckLifePoints();
	}

    void CheckLifePoints()
    {
        // dying prevents a second Die call; it is only set inside Die's playing check.
        if (currentLifePoints <= 0 && !dying)
        {
            currentLifePoints = 0;

            Die();
            SingletonManager.Instance.guiController.ShowLifeBar(false);
        }
        else
            SingletonManager.Instance.guiController.ShowLifeBar(true);
    }

}
