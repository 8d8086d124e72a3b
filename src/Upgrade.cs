/// <summary>
/// Per-level bonuses that ApplyUpgrade adds onto the car's base stats.
/// </summary>
[System.Serializable]
public class Upgrade
{
	//Life multiplier
	public int life;
	//Fuel multiplier
	public int maxFuel;
	//Fuel per second
	public float TimeSubFuelIdle;
	public float TimeSubFuelMoving;
	//Control multiplier
	public float torqueOnAir;
	public float suspension;
	//Power multiplier
	public float maxTorqueAccelerate;
	public float maxTorqueDecelerate;
	public float maxTorqueBreak;
}
