/*
 * Moves a helicopter prop horizontally while its rotors spin. In Awake, a helicopter with nonzero
 * speed stops its Animator and then either survives a random spawn roll, getting jittered speed
 * and height, or is destroyed. Start fixes the travel direction from its facing, and Update spins
 * both rotors and moves moving helicopters along x.
 */
using UnityEngine;

public class Helicopter : MonoBehaviour
{
    public Transform transformRotorFront;
    public Transform transformRotorBack;

    public AudioSource audioSourceEngine;

    public float speed;
    public float rotorSpeedFront = 10f;
    public float rotorSpeedBack = 10f;

    private bool facingLeft;

    public int spawnChance = 100;
    public float spawnRandomOffsetY = 5f;
    public float spawnOffsetSpeed = 2f;

    private void Awake()
    {
        if (this.speed != 0)
        {
            this.GetComponent<Animator>().Stop();

            bool spawn = GameEngineMath.GetRandomBool(this.spawnChance);

            if (spawn)
            {
                // Speed changes by up to spawnOffsetSpeed and height by up to spawnRandomOffsetY
                // in either direction, 2 and 5 by default.
                this.speed += Random.Range(-this.spawnOffsetSpeed, this.spawnOffsetSpeed);

                Vector3 position = this.transform.position;
                position.y += Random.Range(-this.spawnRandomOffsetY, this.spawnRandomOffsetY);

                this.transform.position = position;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

	// Use this for initialization
	void Start ()
    {
        facingLeft = this.transform.forward.x < 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Rotor speeds are in revolutions per second: 10 gives 3600 degrees per second about each
        // rotor's local up axis.
        transformRotorFront.RotateAround(transformRotorFront.position, transformRotorFront.up, Time.deltaTime * rotorSpeedFront * 360);
        transformRotorBack.RotateAround(transformRotorBack.position, transformRotorBack.up, Time.deltaTime * rotorSpeedBack * 360);

        if (this.speed != 0)
        {
            Vector3 position = this.transform.position;

            // facingLeft is read once in Start, so a later rotation does not change the travel
            // direction.
            if (this.facingLeft)
            {
                position.x -= this.speed * Time.deltaTime;
            }
            else
            {
                position.x += this.speed * Time.deltaTime;
            }

            this.transform.position = position;
        }
    }
}
