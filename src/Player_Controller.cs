/*
 * Steers and arms a player craft: each physics step it fires shots on a cooldown while
 * Game_Manager's fire flag is set, moves by on-screen direction flags or by the device gyroscope
 * depending on a saved "Control" preference, then raycasts down to update an altitude readout and
 * warnings. Hits from tunnel geometry or bullets spawn particles, drain a health image and report
 * failure to Game_Manager before the object destroys itself. Start needs Game_Manager.instance to
 * exist, since it pulls both animators from its UI objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Player_Controller : MonoBehaviour {

	public GameObject shot;
	public Transform shotspawn;
	public GameObject shotParticle;
	public Image playerHealthSlider;
	public GameObject boomParticle;
	public float Altitude;
	public static Player_Controller instance;


	public float firerate;
	private float nextfire;

	public AudioSource Fire;
	public AudioSource Blast;

	public Animator anim1,anim2;

	public Camera FlyCam;
	public Camera CockpitCam;


	public float playerHealth = 1f;

	void Start()
	{
		instance = this;
		Input.gyro.enabled = true;

		anim1 = Game_Manager.instance.Altitudetxt.transform.parent.GetComponent<Animator>();

		anim2 = Game_Manager.instance.tunnelahead.GetComponent<Animator>();
	}

	Vector3 prevEulerAngels = Vector3.zero;
	public void FixedUpdate()
	{
		if (Game_Manager.instance.isFire) 
		{
			if (Time.time > nextfire) 
			{
				// Cooldown: with firerate 0.5 and a shot at time 10, the next shot waits until
				// Time.time passes 10.5.
				nextfire = Time.time + firerate;
				Instantiate (shot, shotspawn.position, shotspawn.rotation);
				Fire.Play ();
			}
		}

		// A saved value of 1 selects button movement; any other value, including a missing key
		// (read as 0), selects gyroscope steering.
		if (PlayerPrefs.GetInt ("Control") == 1) {
			if (Game_Manager.instance.isleft) {
				// Moves 2 units per second in local space; the left flag maps to local right and
				// the right flag to local left.
				transform.Translate (Vector3.right * Time.deltaTime * 2);
			}
			if (Game_Manager.instance.isright) {
				transform.Translate (Vector3.left * Time.deltaTime * 2);
			}
			if (Game_Manager.instance.isup) {
				transform.Translate (Vector3.up * Time.deltaTime * 2);
			}
			if (Game_Manager.instance.isdown) {
				transform.Translate (Vector3.down * Time.deltaTime * 2);
			}
		} else
		{
			prevEulerAngels = this.transform.eulerAngles;
			// Only x survives from this negated rate, so pitch runs opposite to the device; yaw
			// below uses the direct rate.
			Vector3 invertedRate = -Input.gyro.rotationRateUnbiased;

			// Rad/s times seconds times Rad2Deg gives degrees this step: 1 rad/s over 0.02 s adds
			// about 1.15 degrees.
			Vector3 EulerAngels = prevEulerAngels + invertedRate * Time.deltaTime  * Mathf.Rad2Deg;
			EulerAngels.z = 0f;
			EulerAngels.y = 0f;


			Vector3 rate = Input.gyro.rotationRateUnbiased;

			Vector3 EulerAngelRotation = prevEulerAngels + rate * Time.deltaTime  * Mathf.Rad2Deg;
			EulerAngelRotation.z = 0f;
			EulerAngelRotation.x = 0f;
			this.transform.eulerAngles = new Vector3 (EulerAngels.x, EulerAngelRotation.y, 0);
			Game_Manager.instance.direction.text = invertedRate.ToString();
		}
		CalculateAltitude ();
	}
	public void OnCollisionEnter(Collision obj)
	{
		if (obj.collider.tag == "Tunnel") 
		{
			Instantiate (boomParticle, transform.position, transform.rotation);
			Game_Manager.instance._levelFailed ();
			Destroy (gameObject);
		}
		if (obj.collider.tag == "Bullet")
		{
			Instantiate (instance.shotParticle, transform.position, transform.rotation);
			// fillAmount is clamped to 0..1, so 13 hits (13 × 0.08 = 1.04) reach exactly 0 and
			// pass the check below.
			instance.playerHealthSlider.transform.GetChild (0).GetComponent<Image>().fillAmount -= 0.08f;
		
			if (instance.playerHealthSlider.transform.GetChild (0).GetComponent<Image>().fillAmount == 0) 
			{
				Instantiate (instance.boomParticle, transform.position, transform.rotation);
				Game_Manager.instance._levelFailed();
				Destroy (gameObject);
			}
		}
	}

	private void CalculateAltitude()
	{
		// Create a ray that points down from just below the character.
		Ray ray = new Ray(transform.position - Vector3.up, -Vector3.up);

		RaycastHit hitInfo;

		// Without a hit below, world height stands in for altitude.
		Altitude = Physics.Raycast(ray, out hitInfo)
			? hitInfo.distance 
				: transform.position.y;

		Game_Manager.instance.Altitudetxt.text = Altitude.ToString ("f0");

		// While low, the warning trigger fires again every physics step.
		if (Altitude < 11f)
		{
			Game_Manager.instance.Altitudetxt.color = Color.red;
			anim1.SetBool ("LowAltitude", true);
			Game_Manager.instance.tunnelahead.SetActive (true);
			anim2.SetTrigger ("Description");
		} else
		{
			Game_Manager.instance.Altitudetxt.color = Color.black;
			anim1.SetBool ("LowAltitude", false);
			Game_Manager.instance.tunnelahead.SetActive (false);


		}
	}
	void OnTriggerEnter(Collider obj)
	{
		if (obj.tag == "StopFire") 
		{
			Game_Manager.instance.isFire = false;
			Game_Manager.instance.GamePlaypanel.transform.GetChild(0).gameObject.SetActive (false);
			// ContinueFire is looked up by name, so renaming it breaks this delayed call.
			Invoke ("ContinueFire", 4f);
		}
	}
	void ContinueFire()
	{
		Game_Manager.instance.GamePlaypanel.transform.GetChild(0).gameObject.SetActive (true);
	}

	public void GandaControl()
	{
	}
}
