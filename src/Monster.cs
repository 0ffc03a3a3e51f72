/*
 * Drives one monster on each physics step. While the player is within 10 units, it walks between
 * its post and a second spot, chases when the player is within lookRange, and strikes within 2
 * units on a kickRate cooldown. Damage arrives through kick, which sets a flag; the next
 * FixedUpdate plays a hit reaction and shows a fading damage number. Death runs once, guarded by
 * isDied: it grants experience, drops loot and destroys the object after 5 seconds. Hovering swaps
 * the body shaders to an outline and draws a name label over a health bar, and the shader names
 * saved in Start restore them on exit.
 */
using UnityEngine;



[System.Serializable]
[RequireComponent (typeof(AudioSource))]
[RequireComponent (typeof(CharacterController))]

public class Monster : MonoBehaviour {
	public float speed = 2;
	public int run_speed = 2;
	public float jumpSpeed = 2.0f;
	public float gravity = 0.6f;
	public int lookRange = 5;
	public int exp = 100;
	public float health = 100;
	public float maxHealth = 100;
	public float mana = 100;
	public float maxMana = 100;
	public int strength = 5;
	public float kickRate = 2;
	public bool warL = false;
	public bool warK = false;
	public ParticleEmitter pparticleEmitter;
	public GameObject goObj;
	public AudioClip screamSound;
	public AudioClip attackSound;
	public AudioClip dieSound;
	public GUIText gtext;
	public GameObject BodyModel;
	public int lngName=0;
	public GUISkin lblSkin;
	public bool isKicked=false;
	public bool isDied = false;
	private float timer;
	private float timerGo;
	private float timerLook;
	private Vector3 stayPos = Vector3.zero;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 movePosition = Vector3.zero;
	private bool grounded=false;
	private bool isMove=false;
	private bool isRun = false;
	private bool isAttack = false;
	private bool canAttack = false;
	private bool inStayPos=true;
	private bool kickAnim=false;
	private CharacterController controller;
	private float kickAnimTime = 0.5f;
	private float nextKick = 0.0f;
	private float nextKickAnim = 0;
	private float timerAnim = 0;
	private float rnd;
	private float lookTime = 4;
	private float lookTimeAnim = 1;
	private object nameAnim;
	private float nextCheck = 0.5f;
	private float timeCheck = 0.0f;
	private GameObject Hero;
	private bool isLive = false;
	private bool showName = false;

	private UnityScript.Lang.Array tmpMaterials;
	private UnityScript.Lang.Array tmpMaterials2;
	private Vector3 enemy;
	private Texture2D tmpTexture;


	public void Start()
	{
		controller = (CharacterController)this.GetComponent(typeof(CharacterController));
		// Every animation on this object plays at half speed.
		foreach (AnimationState state in animation) {state.speed = 0.5f;}
		Vector3 goPosition = goObj.transform.position;
		// The second patrol spot, goObj, is moved lookRange units along world x from where it was
		// placed, once, at startup.
		goPosition.x = goObj.transform.position.x+lookRange;
		goObj.transform.position = goPosition;
		// stayPos is the home spot that step returns to on every other trip.
		stayPos = transform.position;
		// The integer overload excludes its maximum, so the first idle scream comes after 2 to 5
		// whole seconds and later ones after 4 or 5.
		rnd = Random.Range(2,6);
		movePosition = transform.position;
		Hero = GameObject.FindWithTag("Player");
		// The damage number starts fully transparent.
		gtext.material.color = new Color(0.2f,0.6f,1,0);

		tmpMaterials = new UnityScript.Lang.Array();
		tmpMaterials2 = new UnityScript.Lang.Array();
		// Shader names are stored by material index so that OnMouseExit can put each material back
		// after the outline shader.
		foreach(Material mt in BodyModel.renderer.materials)
		{
			tmpMaterials.Add(mt.shader.name);
			if(mt.HasProperty("_Color"))tmpMaterials2.Add(mt.color.a);
			else tmpMaterials2.Add(0);
		}


		int length = 300;
		int height = 20;
		// This texture is reused on every OnGUI call as the 300 by 20 health bar background.
		tmpTexture = new Texture2D(length, height, TextureFormat.ARGB32, false);
		
	

	}

	public void FixedUpdate () {
		// live refreshes isLive at most every 0.5 s; beyond 10 units the whole update is skipped,
		// including movement and gravity.
		live();
		if(isLive==true)
		{
			if(RPG_player.isDied != true)
			{
				if(Vector3.Distance(transform.position,Hero.transform.position)<lookRange)
				{
					warL = true;
					enemy = Hero.transform.position;
				}
				else warL = false;
				// Within 2 units the monster stops chasing and attacks instead.
				if(Vector3.Distance(transform.position,Hero.transform.position)<2)
				{
					warK = true;
					enemy = Hero.transform.position;
				}
				else warK = false;
			}
			if(gtext.material.color.a >0)
			{
				Color fadeColor = gtext.material.color;
				// The number fades by 0.8 alpha per second, so at full alpha it disappears in
				// about 1.25 s.
				fadeColor.a = gtext.material.color.a-0.8f*Time.deltaTime;
				gtext.material.color = fadeColor;
			}
			if(warL == true && RPG_player.isDied != true && isDied != true)
			{
				if(warL == true && warK == false) go_to(enemy);
				// With kickRate 2, a strike lands at most every 2 seconds. Damage reaches the
				// player at once, while the particles and attack animation last kickAnimTime.
				if(Time.time > nextKick && warK == true && isDied != true)
				{
					moveDirection = Vector3.zero;
					nextKick = Time.time + kickRate;
					pparticleEmitter.emit = true;
					go_anim("attack");
					audio.PlayOneShot(attackSound);
					nextKickAnim = Time.time + kickAnimTime;
					((RPG_player)GameObject.Find("Player").GetComponent("RPG_player")).kick(strength);
				}
			}
			// When the attack window ends, the particles stop and the stay animation resumes;
			// chasing or step then crossfade to run.
			if(Time.time > nextKickAnim)
			{
				pparticleEmitter.emit = false;
				if(isDied == false)
				go_anim("stay");
			}
			timer += Time.deltaTime;
			if(timer > rnd)
			{
				// The idle scream only plays while the player is outside lookRange.
				if(warL == false && isDied != true)audio.PlayOneShot(screamSound);
				timer = 0;
				rnd = Random.Range(4,6);
			}
			
			if(isKicked)
			{
				// The hit animation is held for 1 s, and anim_queue enforces this below.
				go_anim_queue("hit",1f);
				Color hitColor = gtext.material.color;
				hitColor.a = 1;
				gtext.material.color = hitColor;
				isKicked = false;
			}
			// die is crossfaded on every step while health is zero; the inner block runs only once
			// because it sets isDied.
			if(health <= 0)
			{
				health = 0;
				go_anim("die");
				if(isDied==false)
				{
					audio.PlayOneShot(dieSound);
					RPG_player.enemy = null;
					((RPG_player)GameObject.Find("Player").GetComponent("RPG_player")).addExp(exp);
					isDied = true;

					Cursor.attackGlobal = false;
						
				foreach(Material mt in BodyModel.renderer.materials)
				{
					mt.shader =Shader.Find("Diffuse");
				}
					// Stops the player from colliding with the corpse during its last 5 seconds.
					Physics.IgnoreCollision(GameObject.Find("Player").collider,this.collider);

					Drop.item(strength,this.transform.position);
					Destroy(this.gameObject,5);
				}



			}
			// A queued animation overrides the crossfades above and zeroes moveDirection, so the
			// monster stands still while it plays.
			anim_queue();
			// Gravity builds up in moveDirection.y until go_to, an attack or arrival replaces the
			// vector.
			moveDirection.y -= gravity * Time.deltaTime;
			CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
			grounded = (flags & CollisionFlags.CollidedBelow) != 0;
			// step runs after Move, so the direction it sets is used on the next physics step.
			if(warK == false && isDied != true) step();
		}
	}
	
	public void go_to(Vector3 to)
	{
		isMove = true;
		go_anim("run");
		movePosition = to;
		// Movement is horizontal only: the direction is normalized, doubled and multiplied by
		// speed, so speed 2 gives 4 units per second.
		moveDirection = new Vector3(to.x-transform.position.x,0,to.z-transform.position.z);
		moveDirection.Normalize();
		moveDirection.Scale(new Vector3(2,2,2));
		moveDirection *= speed;
		turn_to(to);
	}
	
	public void step()
	{
		Debug.DrawRay(transform.position, moveDirection , Color.red);
		
		// Idle time counts only while standing still.
		if(isMove == false)	timerGo += Time.deltaTime;
		go_anim("run");
		if(timerGo > lookTime && isMove == false) //Ищем обьект для совершения какого либо действия приблизившись к нему
		{
			isMove = true;
			if(inStayPos == true)
			{
				inStayPos = false;
				transform.Rotate(new Vector3(0,0,Random.Range(0,360)));
				movePosition = goObj.transform.position;
			}
			else
			{
				inStayPos = true;
				movePosition = stayPos;
			}			
			timerGo = 0;
		}
		
		// go_to is called on every step, even when idle, so the monster keeps steering toward
		// movePosition until it arrives.
		go_to(movePosition);
		// Arrival means x and z round to the same whole numbers; for example, 3.4 and 2.6 both
		// round to 3.
		if(Mathf.Round(transform.position.x) == Mathf.Round(movePosition.x))
		if(Mathf.Round(transform.position.z) == Mathf.Round(movePosition.z))
		{
			isMove = false;
			look();
			moveDirection = Vector3.zero;
		}
	}

	public void look()
	{
		if(isMove == false) go_anim("look");
	}
	
	public void turn_to(Vector3 to)
	{
		transform.LookAt(to);
		Vector3 angles = transform.eulerAngles;
		// Pitch is forced to -90 after LookAt, whatever the target's height.
		angles.x = -90;
		transform.eulerAngles = angles;
	}
	
	public void go_anim(string anim)
	{
		animation.CrossFade(anim);
	}
	
	public void go_anim_queue(object anim, object time_to)
	{
		// A new queued animation is accepted only after the current one expires; a hit at time 10
		// held for 1 s blocks others until 11.
		if(Time.time > timerAnim)
		{
			nameAnim = anim;
			timerAnim = Time.time+System.Convert.ToSingle(time_to);
		}
	}
	
	public void anim_queue()
	{
		if(Time.time < timerAnim)
		{
			animation.CrossFade((string)nameAnim);
			moveDirection = Vector3.zero;
		}
	}

	public void kick(object val)
	{
		// val can be any convertible value, and its text appears after a minus sign in the damage
		// label.
		health = health - System.Convert.ToSingle(val);
		isKicked = true;
		gtext.text = "-"+ val;
	}

	public void live()
	{
		if(Time.time > timeCheck)
		{
			timeCheck = Time.time + nextCheck;
			if(Vector3.Distance(transform.position,Hero.transform.position)<10)
			{
				isLive = true;
			}
			else
			{
				isLive = false;
			}
		}
	}

	public void OnMouseOver()
	{
		if(isDied != true){
		showName = true;
		// attackGlobal is set on hover and cleared on exit or death.
		Cursor.attackGlobal = true;
					
		
		for (int i = 0; i < BodyModel.renderer.materials.Length; i++)
		{

           BodyModel.renderer.materials[i].shader =Shader.Find("Toon/Basic Outline");
        }}
	}

	public void OnMouseExit()
	{
		if(isDied != true){		
		Cursor.attackGlobal = false;
		
		int i=0;
		foreach(Material mt in BodyModel.renderer.materials)
		{
			// Index i matches the material order saved in Start.
			mt.shader =Shader.Find((string)tmpMaterials[i]);
			i++;
		}
		}
		// The label is hidden even for dead monsters.
		showName = false;

	}

	public void OnMouseDown()
	{
		if(isDied != true)
			RPG_player.enemy = this.gameObject;
		print("set");
	}

	public void OnMouseUp()
	{
		RPG_player.enemy = null;
		print("upset");
	}

	public void OnCollisionEnter(Collision other)
	{
		if(isDied == true)
		{
			// After death, each new contact is ignored, so bodies pass through the corpse.
			Physics.IgnoreCollision(this.collider,other.collider);
		}
	}





	public void OnGUI()
	{
		if(showName == true)
		{
			GUI.skin = lblSkin;
				
			GUIStyle style = new GUIStyle();
	       	style.normal.textColor = new Color(0.35f,0.75f,0.94f);

			// The number of filled columns scales with health: 50 of 100 fills 150 of the 300
			// columns, and the rest are drawn at 0.3 alpha.
			float width=tmpTexture.width*(health*100/maxHealth)/100;
	        
	        // Every pixel is rewritten and uploaded on each OnGUI call while the monster is
	        // hovered.
	        for(int j=0; j<tmpTexture.height; j++)
			{
				for(int i=0; i<tmpTexture.width; i++)
			    {
				    Color color = new Color(0.5f,0,0,0.3f);
				    if(i<width)color = new Color(0.5f,0,0,1);
				    tmpTexture.SetPixel(i,j,color);
			    }
			}
			tmpTexture.Apply();
			style.normal.background = tmpTexture;
			style.alignment = TextAnchor.MiddleCenter;
			// The label is centred at the top of the screen, with its text looked up in Lng by
			// lngName.
			GUI.Label(new Rect(Screen.width*0.5f-150, 0, 300, 20),  Lng.GetText(lngName),style);
		}
	}
}
