using UnityEngine;

/// <summary>
/// Decorative plane that may be removed at spawn, then flies horizontally in the direction it
/// faces.
/// </summary>
public class RotorPlane : MonoBehaviour
{
	public GameObject rotor;

	private bool facingLeft = false;
	
	public float speed = 15f;
	public int spawnChance = 10;
	public float spawnRandomOffsetY = 5f;
	public float spawnOffsetSpeed = 2f;

	void Awake ()
	{
		// spawnChance goes into GameEngineMath.GetRandomBool; when it returns false the plane is
		// destroyed at once.
		bool isAlive = GameEngineMath.GetRandomBool(spawnChance);

		if (isAlive)
		{
			speed += Random.Range(-spawnOffsetSpeed, spawnOffsetSpeed);

			Vector3 newPosition = transform.position;
			newPosition.y += Random.Range(-spawnRandomOffsetY, spawnRandomOffsetY);
			transform.position = newPosition;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start () 
	{
		// Direction is fixed once at Start; a right-facing plane is turned around once.
		facingLeft = transform.forward.x < 0;
		if(!facingLeft)
		{
			transform.Rotate(Vector3.up, 180);
		}
	}
	
	void Update ()
	{
		// Spins the rotor at 2500 degrees per second, independent of frame rate.
		rotor.transform.Rotate (Vector3.back, 2500 * Time.deltaTime);

		//Move, direction based on what way plane is facing
		Vector3 newPosition = transform.position;
		
		if(facingLeft)
		{
			newPosition.x -= speed * Time.deltaTime;
		}
		else
		{
			newPosition.x += speed * Time.deltaTime;
		}
		
		transform.position = newPosition;
	}
}
