/*
 * Drives a car along a looping route of waypoints. Each frame, Update first sets steering,
 * throttle, brake and gear on Cars[0] toward the current entry of Paths, then casts forward rays.
 * Hits on objects tagged "TrafikLamp", "AI" or "Oyuncu" clear aiCarBrake, so the next throttle
 * decision brakes instead of accelerating. Paths holds pathObj's transforms with pathObj itself at
 * index 0; OnDrawGizmos refills it in the editor.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AICar : MonoBehaviour
{
    float GEARSPEEDMIN = 0.2f;
    bool m_bBrakeRelease, m_bAccelRelease;
    public bool reverseRequiresStop = true;
    public CarControl[] Cars;
    public float MaxSteer = 1.0f;
    public float DistFromSteer = 3.0f;
    public float hiz = 0.2f;
    public float fren = 0.2f;
    public bool trafikIsigi, aiCarBrake;
    public Transform pathObj;
    public Transform[] Paths;
    public int currentPath;
    public float Distance;
    public float height;
    public float SensorLenght = 5.0f;
    public float FrontSensorLenght = 5.0f;
    public bool InSector = false;
    public float FrontRightSensor = 5.0f;
    public float FrontSensorAngle = 30.0f;
    public float SidewaySensor = 5.0f;
    public float FrontAngeledSensor = 5.0f;
    float flag;
    public float AvoidSenvity;
    public float steerSpeed = 4.0f;
    public float throttleInterval = 5.0f;
    public float throttleIntervalMargin = 2.0f;
    public float throttleSpeed = 3.0f;
    public float throttleForwardRandom = 0.8f;
    public float[] Hiz;
    float m_targetThrottle;
    float m_targetBrake;
    int m_targetGear;
    float m_nextThrottleTime;
    public virtual void Start()
    {
        // The waypoint is flattened to the car's own height, so Distance measures only horizontal
        // distance to the starting waypoint.
        Vector3 relativePoint = transform.InverseTransformPoint(new Vector3(Paths[currentPath].position.x, transform.position.y, Paths[currentPath].position.z));
        Distance = relativePoint.magnitude;
        trafikIsigi = true;
        aiCarBrake = true;
    }
    public virtual void Update()
    {
        // SendInput runs before GetRaycast, so sensor results change aiCarBrake for the next
        // frame's decision, not this one.
        SendInput(Cars[0]);
        GetRaycast();
    }

    public virtual void OnDrawGizmos()
    {
        // GetComponentsInChildren includes pathObj itself first, which is why route indices start
        // at 1.
        Paths = pathObj.GetComponentsInChildren<Transform>();

        for (int i = 1; i < Paths.Length; i++)
        {
            Vector3 pathPos = Paths[i].position;
            Vector3 previous = Paths[i - 1].position;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(previous, pathPos);
            Gizmos.DrawWireSphere(pathPos, 1.0f);
        }
    }
    public virtual void GetRaycast()
    {
        RaycastHit hit;
        // These directions are forward rotated by plus and minus FrontSensorAngle degrees around
        // the car's up axis.
        Vector3 rightAngledDirection = Quaternion.AngleAxis(FrontSensorAngle, transform.up) * transform.forward;
        Vector3 leftAngledDirection = Quaternion.AngleAxis(-FrontSensorAngle, transform.up) * transform.forward;
        Vector3 startPoint = transform.position;
        // This scales the world height rather than offsetting it, for example y 2 with height 0.5
        // gives a ray origin at y 1.
        startPoint.y = startPoint.y * height;
        startPoint += transform.forward * FrontSensorLenght;

        if ((Physics.Raycast(startPoint, transform.forward, out hit, SensorLenght)))
        {
            if (hit.collider.tag == "TrafikLamp")
                aiCarBrake = false;
            else if (hit.collider.tag == "AI" || hit.collider.tag == "Oyuncu")
            {
                Debug.Log("Dur");
                aiCarBrake = false;

            }
            Debug.DrawLine(startPoint, hit.point, Color.white);
        }
        else
        {
            // A miss on the centre ray resets the flags and forces the throttle target to 0.2
            // every frame, but the later rays in this call can still clear aiCarBrake.
            trafikIsigi = true;
            aiCarBrake = true;
            m_targetThrottle = 0.2f;
        }
        startPoint = transform.position;
        startPoint += transform.forward * FrontSensorLenght;
        startPoint += transform.right * FrontRightSensor;
        startPoint.y = startPoint.y * height;
        if ((Physics.Raycast(startPoint, transform.forward, out hit, SensorLenght)))
        {
            if (hit.collider.tag == "TrafikLamp")
                aiCarBrake = false;
            else if (hit.collider.tag == "AI" || hit.collider.tag == "Oyuncu")
            {
                Debug.Log("Dur");
                aiCarBrake = false;

            }
            Debug.DrawLine(startPoint, hit.point, Color.white);
        }
        // The right angled ray starts from the right-offset point computed above.
        if (Physics.Raycast(startPoint, rightAngledDirection, out hit, FrontAngeledSensor))
        {
            if (hit.collider.tag == "TrafikLamp")
                aiCarBrake = false;
            else if (hit.collider.tag == "AI" || hit.collider.tag == "Oyuncu")
            {
                Debug.Log("Dur");
                aiCarBrake = false;

            }
            Debug.DrawLine(startPoint, hit.point, Color.white);
        }

        startPoint = transform.position;
        startPoint += transform.forward * FrontSensorLenght;
        startPoint -= transform.right * FrontRightSensor;
        startPoint.y = startPoint.y * height;
        // The left-offset rays only draw debug lines and never change aiCarBrake.
        if ((Physics.Raycast(startPoint, transform.forward, out hit, SensorLenght)))
            Debug.DrawLine(startPoint, hit.point, Color.white);
        if (Physics.Raycast(startPoint, leftAngledDirection, out hit, FrontAngeledSensor))
            Debug.DrawLine(startPoint, hit.point, Color.white);
    }
    public virtual void SendInput(CarControl Car)
    {
        Vector3 relativePoint = transform.InverseTransformPoint(new Vector3(Paths[currentPath].position.x, transform.position.y, Paths[currentPath].position.z));
        // relativePoint.x over its length is the sine of the angle to the waypoint; for a point 3
        // to the right and 4 ahead this gives 0.6 times MaxSteer.
        float newSteer = MaxSteer * (relativePoint.x /
                                      relativePoint.magnitude);

        // Steering for this frame still uses the previous waypoint. Distance is re-measured so
        // distanceFract starts near 1 for the new one.
        if (relativePoint.magnitude <= DistFromSteer)
        {
            // After the last waypoint it wraps back to 1, never 0, so the route loops without
            // visiting pathObj's own position.
            currentPath = currentPath >= Paths.Length - 1 ? 1 : currentPath + 1;
            relativePoint = transform.InverseTransformPoint(new Vector3(Paths[currentPath].position.x, transform.position.y, Paths[currentPath].position.z));
            Distance = relativePoint.magnitude;
        }

        float primarySteer = Mathf.Clamp(newSteer, -1.0f, 1.0f);

        // targeted input stuff
        if (Time.time > m_nextThrottleTime)
        {
            float throttleRandom = throttleForwardRandom;
            float velox = this.rigidbody.velocity.magnitude;
            if (velox < 0.1f)
            {
                if (m_targetBrake < 0.001f)
                {
                    if (m_targetGear != -1)
                        throttleRandom *= 0.4f;
                }
            }

            // aiCarBrake true means no ray hit, so throttle follows the distance bands below.
            if (aiCarBrake)
            {
                // Example: Distance 20 and 15 remaining gives 0.75, which selects Hiz[1]; Hiz
                // needs at least four entries.
                float distanceFract = relativePoint.magnitude / Distance;

                if (distanceFract >= 0.3f)
                {
                    if (distanceFract > 0.9f)
                    {
                        m_targetBrake = 0;
                        m_targetGear = 1;
                        m_targetThrottle = Hiz[0];
                    }
                    else if (distanceFract > 0.7f)
                    {
                        m_targetBrake = 0;
                        m_targetGear = 1;
                        m_targetThrottle = Hiz[1];
                    }
                    else if (distanceFract > 0.4f)
                    {
                        m_targetBrake = 0;
                        m_targetGear = 1;
                        m_targetThrottle = Hiz[2];
                    }
                    else
                    {
                        m_targetBrake = 0;
                        m_targetGear = 1;
                        m_targetThrottle = Hiz[3];
                    }
                }
                else
                {
                    // Close to the waypoint, a throttle above 0.5 becomes a brake, for example
                    // throttle 0.9 at fraction 0.25 gives brake 0.3. Below 0.1, or with throttle
                    // at or below 0.5, the previous targets stay as they are.
                    if (distanceFract >= 0.2f && m_targetThrottle > 0.5f)
                    {
                        m_targetBrake = m_targetThrottle / 3;
                        m_targetThrottle = 0;
                    }
                    else if (distanceFract >= 0.1f && m_targetThrottle > 0.5f)
                    {
                        m_targetBrake = m_targetThrottle / 2;
                        m_targetThrottle = 0;
                    }
                }
            }
            else
            {
                // Something is ahead, so throttle is dropped and a fixed half brake is applied.
                m_targetThrottle = 0;
                m_targetBrake = 0.5f;
            }


            // With interval 5 and margin 2, the next decision falls 3 to 7 seconds later. Until
            // then the targets hold, apart from GetRaycast resetting the throttle target.
            m_nextThrottleTime = Time.time + throttleInterval + UnityEngine.Random.Range(-throttleIntervalMargin, throttleIntervalMargin);
        }

        //  smoothed output values
        Car.steerInput = Mathf.MoveTowards(Car.steerInput, primarySteer, steerSpeed * Time.deltaTime);
        // Motor input eases toward the target at throttleSpeed per second, while brake and gear
        // are applied at once.
        Car.motorInput = Mathf.MoveTowards(Car.motorInput, m_targetThrottle, throttleSpeed * Time.deltaTime);
        Car.brakeInput = m_targetBrake;
        Car.gearInput = m_targetGear;
        Car.handbrakeInput = 0.0f;

    }
    public virtual void Main()
    {

    }
}
