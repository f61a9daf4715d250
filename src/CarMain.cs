/*
 * Each frame turns the pedal, tilt and setting fields, which other code fills, into driving inputs
 * on the CarControl of the same object, and reads its speed back; a pending quality change is
 * applied once, then cleared.
 */
using System;
[System.Serializable]
public class CarMain : UnityEngine.MonoBehaviour
{
    public int CarSpeed;
    public bool isActiveMotor;
    public float ileri;
    public float geri;
    public float fren;
    public bool isSteering;
    public bool isLow;
    public bool isPresed;

    public virtual CarControl getSelectedCar()
    {
        return (CarControl)this.GetComponent(typeof(CarControl));
    }

    public virtual void Update()
    {
        CarControl car = this.getSelectedCar();
        // Converts metres per second to km/h and rounds: 5 m/s gives 18.
        this.CarSpeed = (int)UnityEngine.Mathf.Round(car.rigidbody.velocity.magnitude * 3.6f);
        // Reverse wins over gas; without the motor the bus still brakes and steers.
        car.gearInput = this.geri > 0 ? -1 : 1;
        car.motorInput = this.isActiveMotor ? Math.Max(this.ileri, this.geri) : 0;
        car.brakeInput = this.fren;
        if (!this.isSteering)
            car.steerInput = UnityEngine.Mathf.Clamp(UnityEngine.Input.acceleration.x, -1, 1);
        if (this.isPresed)
        {
            // isLow picks the first quality level; otherwise the level of the last name is chosen.
            UnityEngine.QualitySettings.SetQualityLevel(this.isLow ? 0 : UnityEngine.QualitySettings.names.Length - 1);
            this.isPresed = false;
        }
    }

    public virtual void getDamageRepair()
    {
        this.getSelectedCar().damage = 0;
    }

    public virtual void Main()
    {
    }
}
