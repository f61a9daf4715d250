// Stand-in for the vehicle-physics package that CarControl comes from (no registry serves it).
// Each physics step it turns the driver's inputs into its Rigidbody's velocity along its forward
// axis and a turn about its up axis, and it keeps the damage that collisions add.
[System.Serializable]
public class CarControl : UnityEngine.MonoBehaviour
{
    public float steerInput;
    public float motorInput;
    public float brakeInput;
    public float handbrakeInput;
    // 1 ahead, -1 reverse, 0 neutral.
    public int gearInput;
    public float topSpeed = 20;
    public float acceleration = 5;
    public float braking = 30;
    public float rolling = 1;
    public float turning = 0.15f;
    public float damage;

    public virtual void FixedUpdate()
    {
        UnityEngine.Rigidbody body = this.rigidbody;
        float dt = UnityEngine.Time.deltaTime;
        float speed = UnityEngine.Vector3.Dot(body.velocity, this.transform.forward);
        float brake = System.Math.Max(this.brakeInput, this.handbrakeInput);
        if (brake > 0)
            speed = UnityEngine.Mathf.MoveTowards(speed, 0, this.braking * brake * dt);
        else if (this.motorInput > 0)
            speed = UnityEngine.Mathf.MoveTowards(speed, this.gearInput * this.motorInput * this.topSpeed, this.acceleration * dt);
        else
            speed = UnityEngine.Mathf.MoveTowards(speed, 0, this.rolling * dt);
        body.velocity = this.transform.forward * speed;
        // The turn grows with the speed, so a standing car doesn't turn.
        body.angularVelocity = new UnityEngine.Vector3(0, this.steerInput * this.turning * speed, 0);
    }

    public virtual void OnCollisionEnter(UnityEngine.Collision collision)
    {
        this.damage += 10;
    }
}
