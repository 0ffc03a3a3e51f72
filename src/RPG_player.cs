/*
 * Drives the player each physics step: clicks, an item target or an enemy target steer it, it
 * attacks an enemy, takes hits through kick, dies and respawns. FixedUpdate is the single path: it
 * picks a target, go_to sets moveDirection, step stops or speeds up the move, gravity is added and
 * Move runs last. A timed animation slot overrides movement while a kick or hit plays. Stats are
 * static, so every instance shares one copy.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[RequireComponent (typeof (CharacterController))]
public class RPG_player : MonoBehaviour {
	/// <summary>
	/// Each stat is used as its base plus the matching add value: strength+addStr is the damage
	/// dealt and defense+addDef reduces damage taken.
	/// </summary>
	public static float strength=20;
	public static int addStr=0;
	public static float defense=0;
	public static int addDef=0;
	public static float kickRate=2;
	public static int addKr=0;
	public int speed=2;
	public int run_speed=2;
	public float jumpSpeed=2;
	public float gravity=0.6f;
	public static bool isKicked=false;
	public static bool isMiss=false;
	public static bool isDied=false;
	public static int level=0;
	public static int exp=0;
	public static int money=0;
	public static float health=100;
	public static float maxHealth=100;
	public static float mana=100;
	public static float maxMana=100;
	public static GameObject enemy=null;
	public static GameObject item=null;
	public static string animKickName=String.Empty;

	public GameObject Hero;
	/// <summary>
	/// Footstep interval in seconds, set by step to walkTime while walking and 0.4 s while running.
	/// </summary>
	private float tmpWalkTime=0.5f; /*change by run*/
	private float walkTime=0.5f;
	public GUIText gtext;
	public AudioClip kickSound1;
	public AudioClip kickSound2;
	public AudioClip kickSound3;
	public AudioClip hitSound1;
	public AudioClip dieSound;
	public AudioClip walkSoil;

	private float nextWalkTime=0;/*change by run*/
	private Vector3 moveDirection=Vector3.zero;
	private Vector3 movePosition=Vector3.zero;
	private bool grounded;
	/// <summary>
	/// Seconds of continuous movement; after 3 the walk becomes a run.
	/// </summary>
	private float timer=0;
	private bool isMove=false;
	private bool isRun=false;
	private bool isAttack=false;
	/// <summary>
	/// End time of the queued animation; while Time.time is below it, anim_queue plays nameAnim and
	/// holds movement.
	/// </summary>
	private float timerAnim=0; /*anim kick*/
	private object nameAnim; /* string */
	private float nextKickAnim;/*waitting for animation kick over*/
	private float nextKick=0;/*waitting next kick*/
	private float kickAnimTime=0.5f; /*time animation kick*/
	private float restoreTime=0;/*время восстановления после смерти*/
	private CharacterController controller;

	public void Start() {
		movePosition = transform.position;
		controller = (CharacterController)GetComponent(typeof(CharacterController));
		foreach(AnimationState state in Hero.animation){ state.speed = 0.2f;}
		gtext.material.color = new Color(1,0,0.04f,0);
	}
	
	public void FixedUpdate () {
		if(gtext.material.color.a>0){
			Color fade=gtext.material.color;
			// Alpha drops 0.8 per second, so a damage number fades from 1 to 0 in 1.25 s.
			fade.a-=0.8f*Time.deltaTime;
			gtext.material.color=fade;
		}

		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit info;
		bool isHit=Physics.Raycast(ray, out info, 200);
		
		if(isHit && !isMove && !isRun && mouse_in() && !isDied && !isKicked && !isAttack)
			turn_to(info.point);
		
		if(item!=null && !isDied){
			go_to(item.transform.position);
			// The player walks toward the item each step and picks it up within 4 units; clearing
			// item stops it being added again.
			if(Vector3.Distance(transform.position, item.transform.position) < 4){
				Inventory3D.addItem(item);
				item=null;
			}
		}

		if(isHit && Input.GetMouseButton(0) && mouse_in() && !isDied && !isKicked && Time.time>timerAnim && enemy==null)
			go_to(info.point);

		step();
		
		if (grounded && Input.GetButton("Jump"))
			moveDirection.y=jumpSpeed;
		
		if(enemy!=null && !isDied){
			// While the monster's warK flag is false the player walks toward it; once it is true
			// the player faces the monster, stands still and attacks.
			if(!((Monster)enemy.GetComponent("Monster")).warK)
				go_to(enemy.transform.position);
			else 
			{
				turn_to(enemy.transform.position);
				moveDirection=Vector3.zero;
				if(animKickName==String.Empty)
					go_anim_queue("kick1",1);
				else
					go_anim_queue(animKickName,1);
				
				// Damage is dealt at most once per kickRate seconds, so with kickRate 2 hits land
				// at t, t+2, t+4 while enemy stays set.
				if(Time.time > nextKick){
					nextKick=Time.time+kickRate;
					nextKickAnim=Time.time+kickAnimTime;
					((Monster)enemy.GetComponent(typeof(Monster))).kick(strength+addStr);
					audio.PlayOneShot(hitSound1);
				}//end nextKick
			}//end kick		
		}

		// A hit from kick gets its reaction only after any queued animation ends, and clearing
		// isKicked makes it play once.
		if(isKicked && Time.time>timerAnim && !isDied){
			if(!isMiss){
				go_anim_queue("hit",0.3f);
				var nrAudio=UnityEngine.Random.Range(1,4);
				if(nrAudio==1) audio.PlayOneShot(kickSound1);
				if(nrAudio==2) audio.PlayOneShot(kickSound2);
				if(nrAudio==3) audio.PlayOneShot(kickSound3);
			}
			isKicked=false;
		}

		// Death effects run once, guarded by isDied; health is clamped at 0 and respawn is set for
		// 3 seconds later.
		if(health<=0){health=0; go_anim("died1"); if(!isDied){ audio.PlayOneShot(dieSound); controller.detectCollisions=false; isDied=true; restoreTime=Time.time+3;}}	
		
		anim_queue();

		moveDirection.y-=gravity*Time.deltaTime;
		
		if(transform.position.y<0){Vector3 pos=transform.position; pos.y=6; transform.position=pos;}
		
		CollisionFlags flags = controller.Move(moveDirection*Time.deltaTime);
		grounded = (flags & CollisionFlags.CollidedBelow) != 0;
		
		if(restoreTime>0 && Time.time>restoreTime){
			restore();
			restoreTime=0;
		}//end restore
	}//end FixedUpdate

	public void go_to(Vector3 to){
		isMove=true;
		go_anim("go");
		movePosition=to;
		moveDirection=to; //стрелка куда смотрим
	    // Horizontal direction only; with speed 2 it ends at length 2*2=4, and 8 when running with
	    // run_speed 2.
	    moveDirection = new Vector3 (to.x - transform.position.x, 0,  to.z - transform.position.z) ;
        moveDirection.Normalize () ;
        moveDirection.Scale (new Vector3 (2, 2, 2)) ;
        moveDirection *= speed ;

		if(isRun){
			go_anim("run");
			moveDirection *= run_speed ;
		}	    
		turn_to(to);
	}
	
	public void step(){
		if(isMove){
			go_to(movePosition);
			timer+=Time.deltaTime;
			if(Time.time>nextWalkTime && Time.time>timerAnim){
				audio.PlayOneShot(walkSoil);
				nextWalkTime=Time.time+tmpWalkTime;
			}//end nextWalkTime
			if(timer>3 && !isRun){
				go_anim("run");
				moveDirection *= run_speed ;	
				isRun=true;
				tmpWalkTime=walkTime*0.8f; /*change by run*/
			}//end isRun
		}//end IsMove
		else {
			go_anim("stay");
			isRun=false;
			timer=0;
			tmpWalkTime=walkTime; /*change by run*/
	    }

	    // Arrival test on rounded x and z: at x 10.4 heading to 9.6, both round to 10, so the move
	    // ends.
	    if((Mathf.Round(transform.position.x)==Mathf.Round(movePosition.x)) && (Mathf.Round(transform.position.z)==Mathf.Round(movePosition.z)) ){	    	
     	    isMove=false;
     	    moveDirection=Vector3.zero;
     	    movePosition=transform.position;
     	}
 	    // This distance is only the height gap between target and player, so a target more than 2
 	    // units above or below cancels the move.
 	    if(Vector3.Distance(movePosition, new Vector3(movePosition.x, transform.position.y, movePosition.z))>2){
 		    isMove=false;
 		    moveDirection=Vector3.zero;
 		    movePosition=transform.position;
 		}
	} //END FUNCTION step

	public void turn_to(Vector3 to){
		Hero.transform.LookAt(to);
		Vector3 angles=Hero.transform.eulerAngles;
		// LookAt would also tilt the model, so x is forced back to -90 and only the other angles
		// follow the target.
		angles.x=-90;
		Hero.transform.eulerAngles=angles;
	} //END FUNCTION turn_to

	public void go_anim(string anim){
		Hero.animation.CrossFade(anim);
	} //END FUNCTION go_anim

	public void go_anim_queue(object anim, object time_to){ /*timer_to sekundach*/
		if(Time.time>timerAnim){
			nameAnim=anim;
			timerAnim=Time.time+Convert.ToSingle(time_to);
		}
	} //END FUNCTION go_anim_queue

	public void anim_queue(){
		if(Time.time<timerAnim){
			Hero.animation.CrossFade((string)nameAnim);
			moveDirection=Vector3.zero;
		}
	} //END FUNCTION anim_queue

	public void kick(object val){
		float damage=Convert.ToSingle(val);
		// Defense removes a fraction of the damage: defense 50 against 20 damage gives
		// 50*4/20*0.01=0.1, so 20 becomes 18.
		var property=(defense+addDef)*4/damage*0.01f;
		print(property);
		if(property<1) damage-=damage*property;
		damage=Mathf.Round(damage);
		if(damage<0) damage=0;
		health-=damage;
		isKicked=true;
		// A hit that rounds to 0 shows the miss text and sets isMiss, so FixedUpdate skips the hit
		// animation and sound.
		if(damage == 0){
			gtext.text=Lng.GetText(500); /*miss*/
			isMiss=true;
		}
		else{
			gtext.text="-"+damage;
			isMiss=false;
		}
		var c=gtext.material.color;
		c.a=1; //непрозрачность текста при попадании
		gtext.material.color=c;
	} //END FUNCTION kick

	public void doctor(object val){
		health+=Convert.ToSingle(val);
		if(health>maxHealth) health=maxHealth;
	} //END FUNCTION doctor

	public void restore(){ /*restore*/
			Vector3 pos=transform.position;
			pos.x=254;		
			pos.y=5;
			pos.z=199;
			transform.position=pos;
			health=maxHealth;
			exp=0;
			controller.detectCollisions=true;
			isDied=false;
	} //END FUNCTION restore

	public void addExp(object val){ /*add exp*/
		exp+=Convert.ToInt32(val);
	}//END function add exp

	public void OnCollisionStay(Collision other){ /*creatures dont interfere*/
		if(isDied) Physics.IgnoreCollision(collider, other.collider);
	}//END FUNCTION collisionStay

	public static bool mouse_in () {
		// True only when the cursor lies strictly inside the main camera's pixel rectangle; the
		// edges count as outside.
		if(Input.mousePosition.x>0)
			if(Input.mousePosition.x<Camera.main.pixelWidth)
				if(Input.mousePosition.y>(Camera.main.pixelRect.yMin))
					if(Input.mousePosition.y<Camera.main.pixelHeight+(Camera.main.pixelRect.yMin))
						return true;
		return false;
	}//END FUNCTION mouse_in

} //END CLASS RPG_player
