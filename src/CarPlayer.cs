/*
 * Runs the bus HUD and game rules. Awake loads money and experience from PlayerPrefs and finds the
 * touch buttons. Start resets ignition and door and starts the SureTimer countdown. Each frame,
 * Update copies the Player's fuel, passengers, money and experience into the UI, lets the motor
 * run from the ignition and door flags, and passes touch input to CarMain. Timer drains fuel while
 * moving and GetGas refuels at a station; the two share the isActive flag. Msg shows a message box
 * for two seconds and ignores new messages while one is visible.
 */
using System;
[System.Serializable]
public class CarPlayer : UnityEngine.MonoBehaviour
{
    public CameraControl MainCamera;
    public CarMain carMainScript;
    /// <summary>
    /// Fuel capacity. Start copies it into the player's fuel and the Benzin slider maximum. GetGas
    /// adds fuel while the level is at or below it, so a level of 400 still passes and becomes 410.
    /// </summary>
    public int sliderValue;
    public UnityEngine.UI.Slider sureSlider;
    public UnityEngine.UI.Slider Benzin;
    public UnityEngine.Sprite KontakOn;
    public UnityEngine.Sprite KapiOn;
    public UnityEngine.Sprite KontakOff;
    public UnityEngine.Sprite KapiOff;
    public UnityEngine.UI.Text Hiz;
    public bool isKontak;
    public bool isKapi;
    /// <summary>
    /// Gates the coroutines: GetPalyer starts Timer only while this is true, and OnTriggerStay
    /// starts GetGas only while it is false.
    /// </summary>
    bool isActive;
    public Player oyuncu;
    public UnityEngine.UI.Text Yolcu;
    public UnityEngine.UI.Text Para;
    public UnityEngine.UI.Text Ex;
    public int Exp;
    /// <summary>
    /// Seconds left on the countdown. SureTimer lowers it once per second; GetPalyer restarts it at
    /// 60 each time it reaches 0.
    /// </summary>
    public int Sure;
    public UnityEngine.GameObject MsgBox;
    public UnityEngine.UI.Image MsgBoxImage;
    public UnityEngine.UI.Text MsgBoxTextBaslik;
    public UnityEngine.UI.Text MsgBoxText;
    public UnityEngine.Sprite UyariSprt;
    UnityEngine.GUITexture GasButton;
    UnityEngine.GUITexture BrakeButton;
    UnityEngine.GUITexture BackButton;
    UnityEngine.GUITexture KameraButton;
    public UnityEngine.Texture GasButtonHover;
    public UnityEngine.Texture BrekeButtonHover;
    public UnityEngine.Texture BackButtonHover;
    public UnityEngine.Texture GasButtonNormal;
    public UnityEngine.Texture BrekeButtonNormal;
    public UnityEngine.Texture BackButtonNormal;
    /// <summary>
    /// Last settings tab image shown, kept so Ayarlar can hide it when another tab is chosen.
    /// </summary>
    UnityEngine.UI.Image sonResim;
    public UnityEngine.GameObject AnaMenu;
    public UnityEngine.GameObject AyarlarMenu;
    public UnityEngine.AudioClip kontakOnClip;
    public UnityEngine.AudioClip kontakOffClip;
    public UnityEngine.AudioClip kontakIdleClip;
    /// <summary>
    /// Flipped only by audioTimer after an ignition clip ends; while true, Update sets the idle
    /// loop's pitch from speed.
    /// </summary>
    public bool isKontakIdle;
    public UnityEngine.AudioClip kapiKapatClip;
    public UnityEngine.AudioClip kapiAcClip;
    public UnityEngine.GameObject AudioClipIdleGO;

    public CarPlayer()
    {
        this.sliderValue = 400;
        this.isKontak = true;
        this.isKapi = true;
        this.Sure = 120;
    }

    public virtual void Awake()
    {
        // GetInt returns 0 when a key has never been stored, so a first run starts with no money
        // or experience.
        this.oyuncu.Para = UnityEngine.PlayerPrefs.GetInt("Para");
        this.oyuncu.Exp = UnityEngine.PlayerPrefs.GetInt("Exp");
        this.AnaMenu.active = true;
        this.AyarlarMenu.active = false;
        // The scene needs objects named Gaz, Fren and Geri with GUITexture components, because
        // Control calls HitTest on them every frame.
        this.GasButton = UnityEngine.GameObject.Find("Gaz").guiTexture;
        this.BrakeButton = UnityEngine.GameObject.Find("Fren").guiTexture;
        this.BackButton = UnityEngine.GameObject.Find("Geri").guiTexture;
        this.isKontakIdle = false;
    }

    public virtual void Start()
    {
        this.MsgBox.active = false;
        // Start overrides the constructor and Inspector values, so each session begins with
        // ignition off and door closed.
        this.isKontak = false;
        this.isKapi = false;
        this.sureSlider.maxValue = this.Sure;
        this.sureSlider.value = this.Sure;
        this.oyuncu.Yakit = this.sliderValue;
        this.Benzin.maxValue = this.sliderValue;
        this.Benzin.value = this.sliderValue;
        this.isActive = true;
        this.StartCoroutine(this.SureTimer());
    }

    public virtual void Update()
    {
        // The sliders read shared state each frame, so changes made by coroutines show up on the
        // next frame.
        this.Benzin.value = this.oyuncu.Yakit;
        this.sureSlider.value = this.Sure;
        // Hata runs first, and Msg ignores calls while a box is open. When the ignition is off,
        // its prompt therefore wins over fuel or time warnings raised in the same frame.
        this.Hata();
        this.GetPalyer();
        // The motor runs only when isKontak is true and isKapi is false.
        if (this.isKontak && !this.isKapi)
            this.carMainScript.isActiveMotor = true;
        else
            this.carMainScript.isActiveMotor = false;
        CarControl selectedCar = this.carMainScript.getSelectedCar();
        // Velocity is projected on the car's forward and right axes, so vertical motion is
        // ignored. For example, 10 m/s forward gives speed 10 and kmh 36.
        float speed = new UnityEngine.Vector2(UnityEngine.Vector3.Dot(selectedCar.rigidbody.velocity, selectedCar.transform.forward), UnityEngine.Vector3.Dot(selectedCar.rigidbody.velocity, selectedCar.transform.right)).magnitude;
        // kmh feeds the speed text and the idle pitch.
        float kmh = UnityEngine.Mathf.Round(speed * 3.6f);
        this.Hiz.text = kmh.ToString() + "KmH";
        // D4 pads to four digits: 37 becomes "0037" and -6 becomes "-0006".
        this.Yolcu.text = string.Format("{0:D4}", this.oyuncu.MevcutYolcu);
        this.Para.text = string.Format("{0:D4}", this.oyuncu.Para);
        this.Ex.text = string.Format("{0:D4}", this.oyuncu.Exp);
        if (this.isKontakIdle)
        {
            // Pitch is |kmh|/65 + 0.25, capped at 2, then scaled by timeScale. At 39 km/h it is
            // 0.85; at 130 km/h it is 2.25, capped to 2. When the settings menu sets timeScale to
            // 0, the pitch drops to 0.
            this.AudioClipIdleGO.audio.pitch = (UnityEngine.Mathf.Abs((kmh / 65)) + 0.25f);
            if (this.AudioClipIdleGO.audio.pitch > 2)
                this.AudioClipIdleGO.audio.pitch = 2;
            this.AudioClipIdleGO.audio.pitch = this.AudioClipIdleGO.audio.pitch * UnityEngine.Time.timeScale;
        }
        this.Control();
    }

    public virtual void Control()
    {
        {
            // For each touch and button, a Stationary touch over the button shows the hover
            // texture and sets the input from an axis. An Ended touch over it restores the normal
            // texture and zeroes the input. Began and Moved phases change nothing, so the last
            // value stays in place.
            UnityEngine.Touch[] touches = UnityEngine.Input.touches;
            for (int i = 0; i < touches.Length; ++i)
            {
                UnityEngine.Touch t = touches[i];
                if ((t.phase == UnityEngine.TouchPhase.Stationary) & this.GasButton.HitTest(t.position))
                {
                    this.GasButton.texture = this.GasButtonHover;
                    this.carMainScript.ileri = UnityEngine.Input.GetAxis("MouseVertical");
                }
                else
                {
                    if ((t.phase == UnityEngine.TouchPhase.Ended) & this.GasButton.HitTest(t.position))
                    {
                        this.GasButton.texture = this.GasButtonNormal;
                        this.carMainScript.ileri = 0;
                    }
                }
                if ((t.phase == UnityEngine.TouchPhase.Stationary) & this.BrakeButton.HitTest(t.position))
                {
                    this.BrakeButton.texture = this.BrekeButtonHover;
                    this.carMainScript.fren = UnityEngine.Input.GetAxis("MouseJump");
                }
                else
                {
                    if ((t.phase == UnityEngine.TouchPhase.Ended) & this.BrakeButton.HitTest(t.position))
                    {
                        this.BrakeButton.texture = this.BrekeButtonNormal;
                        this.carMainScript.fren = 0;
                    }
                }
                if ((t.phase == UnityEngine.TouchPhase.Stationary) & this.BackButton.HitTest(t.position))
                {
                    this.BackButton.texture = this.BackButtonHover;
                    this.carMainScript.geri = UnityEngine.Input.GetAxis("MouseVertical");
                }
                else
                {
                    if ((t.phase == UnityEngine.TouchPhase.Ended) & this.BackButton.HitTest(t.position))
                    {
                        this.BackButton.texture = this.BackButtonNormal;
                        this.carMainScript.geri = 0;
                    }
                }
            }
        }
    }

    public virtual System.Collections.IEnumerator SureTimer()
    {
        // The loop ends once Sure is 0; GetPalyer then starts a new run.
        while (this.Sure != 0)
        {
            yield return new UnityEngine.WaitForSeconds(1);
            this.Sure--;
        }
    }

    public virtual void Hata()
    {
        if (!this.isKontak)
            this.Msg(this.KontakOn, "START", "Bus Run!");
    }

    public virtual void GetPalyer()
    {
        // Timer clears isActive at once and sets it again after a second, so fuel drops by about
        // one unit per second of motion.
        if ((this.carMainScript.CarSpeed != 0) && this.isActive)
            this.StartCoroutine(this.Timer());
        // At exactly 0 fuel, the player loses 1 money and fuel is set back to 40.
        if (this.oyuncu.Yakit == 0)
        {
            this.carMainScript.isActiveMotor = false;
            this.oyuncu.Para = this.oyuncu.Para - 1;
            this.oyuncu.Yakit = 40;
            UnityEngine.Debug.Log("para cezası + yakıt fulleme + benzin istasyonunda doğma + puan kaybı");
        }
        // The warning appears at 20 or below.
        if (this.oyuncu.Yakit <= 20)
            this.Msg(this.UyariSprt, "FUEL", "Yakıtınız Bitmek Üzere! Acil en yakın OPET benzin istasyonuna gitmelisiniz!");
        // SureTimer has ended when Sure hits 0, so the countdown starts again from 60.
        if (this.Sure == 0)
        {
            this.Sure = 60;
            this.StartCoroutine(this.SureTimer());
            this.Msg(this.UyariSprt, "TIME", "Verilen sürede diğer durağa yetişemediğiniz için para cezası aldınız!");
            // Money and experience are not clamped, so repeated penalties can push them below
            // zero.
            this.oyuncu.Para = this.oyuncu.Para - 6;
            this.oyuncu.Exp = this.oyuncu.Exp - 100;
        }
    }

    public virtual System.Collections.IEnumerator Timer()
    {
        // Clearing isActive first keeps GetPalyer from starting another Timer during the
        // one-second wait.
        this.isActive = false;
        yield return new UnityEngine.WaitForSeconds(1);
        this.isActive = true;
        this.oyuncu.Yakit = this.oyuncu.Yakit - 1;
    }

    public virtual System.Collections.IEnumerator GetGas()
    {
        // Setting isActive to true keeps OnTriggerStay from starting another GetGas during the
        // wait. Each finished call with the ignition off moves 10 fuel for 1 money; for example,
        // fuel 350 and money 5 become 360 and 4.
        this.isActive = true;
        yield return new UnityEngine.WaitForSeconds(1);
        this.isActive = false;
        if (!this.isKontak)
            if ((this.oyuncu.Yakit <= this.sliderValue) & (this.oyuncu.Para > 0))
            {
                this.oyuncu.Yakit = this.oyuncu.Yakit + 10;
                this.oyuncu.Para = this.oyuncu.Para - 1;
            }
            else
            {
                this.Msg(this.UyariSprt, "FUEL", "Dolum Tamamlandı!");
            }
        else
        {
            this.Msg(this.KontakOff, "START", "Kontağı Kapatınız!");
        }
    }

    /// <summary>
    /// Touching a TrafikLamp trigger only shows a message; no penalty is applied here.
    /// </summary>
    public virtual void OnTriggerEnter(UnityEngine.Collider col)
    {
        if (col.tag == "TrafikLamp")
        {
            this.Msg(this.UyariSprt, "İhlal", "Trafik İşareti İhlali");
        }
    }

    public virtual void OnTriggerStay(UnityEngine.Collider col)
    {
        if (((col.tag == "GasStation") && (this.carMainScript.CarSpeed == 0)) && !this.isActive)
        {
            this.StartCoroutine(this.GetGas());
        }
    }

    public virtual void UIClick(string name)
    {
        if (name == "Ayarlar")
        {
            // A timeScale of 0 pauses scaled-time coroutines and physics until Ayarlar handles
            // "Kapat", which sets it back to 1.
            UnityEngine.Time.timeScale = 0;
            this.AnaMenu.active = false;
            this.AyarlarMenu.active = true;
        }
        else
        {
            if (name == "Kamera")
            {
                this.MainCamera.Next();
            }
        }
    }

    /// <summary>
    /// Dispatches on the clicked image's name. After switching, each sprite shows the opposite
    /// state, so turning the ignition on displays KontakOff.
    /// </summary>
    public virtual void UIClickImage(UnityEngine.UI.Image resim)
    {
        if (resim.name.Equals("Kontak"))
        {
            this.isKontak = !this.isKontak;
            if (this.isKontak)
            {
                this.audio.PlayOneShot(this.kontakOnClip, 1);
                resim.sprite = this.KontakOff;
                // Waits for the ignition clip to finish before audioTimer switches the idle loop.
                this.StartCoroutine(this.audioTimer(this.kontakOnClip.length));
            }
            else
            {
                this.audio.PlayOneShot(this.kontakOffClip, 1);
                resim.sprite = this.KontakOn;
                this.StartCoroutine(this.audioTimer(this.kontakOffClip.length));
            }
        }
        else
        {
            if (resim.name.Equals("Kapı"))
            {
                this.isKapi = !this.isKapi;
                if (this.isKapi)
                {
                    this.audio.PlayOneShot(this.kapiAcClip, 0.8f);
                    resim.sprite = this.KapiOff;
                }
                else
                {
                    this.audio.PlayOneShot(this.kapiKapatClip, 0.8f);
                    resim.sprite = this.KapiOn;
                }
            }
        }
    }

    /// <summary>
    /// Flips isKontakIdle instead of reading isKontak: one finished clip starts the idle loop, and
    /// the next stops it. The wait uses scaled time, so it stalls while the settings menu is open.
    /// </summary>
    public virtual System.Collections.IEnumerator audioTimer(float uzunluk)
    {
        yield return new UnityEngine.WaitForSeconds(uzunluk);
        if (this.isKontakIdle)
        {
            this.isKontakIdle = false;
            this.AudioClipIdleGO.audio.Stop();
        }
        else
        {
            this.isKontakIdle = true;
            this.AudioClipIdleGO.audio.Play();
        }
    }

    public virtual System.Collections.IEnumerator IsBox()
    {
        yield return new UnityEngine.WaitForSeconds(2);
        this.MsgBox.active = false;
    }

    /// <summary>
    /// Only the first message is shown while the box is visible; IsBox hides it after two seconds
    /// of scaled time.
    /// </summary>
    public virtual void Msg(UnityEngine.Sprite image, string Baslik, string Aciklama)
    {
        if (!this.MsgBox.active)
        {
            this.MsgBox.active = true;
            this.MsgBoxImage.sprite = image;
            this.MsgBoxText.text = Aciklama;
            this.MsgBoxTextBaslik.text = Baslik;
            this.StartCoroutine(this.IsBox());
        }
    }

    public virtual void Ayarlar(UnityEngine.UI.Image resim)
    {
        // Hides the previously chosen tab image before the new one is shown.
        if (this.sonResim != null)
            this.sonResim.active = false;
        if (resim.name == "KontrollerClick")
        {
            resim.active = true;
        }
        else
        {
            if (resim.name == "SesClick")
            {
                resim.active = true;
            }
            else
            {
                if (resim.name == "KaliteClick")
                {
                    resim.active = true;
                }
                else
                {
                    if (resim.name == "Kapat")
                    {
                        UnityEngine.Time.timeScale = 1;
                        this.AnaMenu.active = true;
                        this.AyarlarMenu.active = false;
                    }
                }
            }
        }
        // "Kapat" is not remembered, so the last real tab stays in sonResim and is hidden on the
        // next tab click.
        if (resim.name != "Kapat")
            this.sonResim = resim;
    }

    public virtual void Lowmi(string msg)
    {
        // isPresed is set on every call; "on" clears isLow, and any other string sets it.
        this.carMainScript.isPresed = true;
        if (msg == "on")
            this.carMainScript.isLow = false;
        else
            this.carMainScript.isLow = true;
    }

    public virtual void Steermi(string msg)
    {
        // A SteerWheel component must be on this GameObject. "Sensor" disables it and turns
        // steering off; any other value enables both.
        SteerWheel steeringScript = (this.GetComponent("SteerWheel") as SteerWheel);
        if (msg == "Sensor")
        {
            this.carMainScript.isSteering = false;
            steeringScript.enabled = false;
        }
        else
        {
            this.carMainScript.isSteering = true;
            steeringScript.enabled = true;
        }
    }

    public virtual void Main()
    {
    }
}
