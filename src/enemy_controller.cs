/*
 * Drives one enemy soldier. On start it takes a slot from the dest_positions list and runs there
 * on the NavMesh. Once it arrives, it turns toward the player's starting position and fires one
 * bullet each time its shooting clip ends. Update does nothing once the soldier is dead or while
 * the InGameGUI Mode is not 0. Health starts at 100 and is lowered by bullet triggers, damage_is,
 * explode and die_with_air_strike. A killing hit retags the object, increments
 * GameManager.soldier_killed, notifies the GUI and destroys the object after four seconds.
 */
using UnityEngine;

public class enemy_controller : MonoBehaviour {

	private GameObject player;
	/// <summary>
	/// Read once in Start, so aiming and every fifth bullet use where the player stood at spawn,
	/// not where it is now.
	/// </summary>
	private Vector3 player_pos;
	public string[] animations;
	public Transform cam_transform;
	public Animation anim;
	private dest_positions dest_script;
	private UnityEngine.AI.NavMeshAgent agent;
	private bool is_running;
	private string current_animation;
	private bool is_dead;
	private Vector3 target_point;
	/// <summary>
	/// Frame counter that limits the arrival check to every fifth frame.
	/// </summary>
	private int counter;
	private bool is_soldier_dead;
	private int bullet_count;
	private InGameGUI gui_script;
	public GameObject bullet_prefab;
	public Transform bullet_fire_pos;
	public GameObject blood_prefab;
	public Transform blood_ins_pos;
	public GameObject air_strike_explosion;
	private int health_value = 100;
	[HideInInspector]
	public int my_pos_id = -1;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		player_pos = player.transform.position;
		cam_transform = Camera.main.transform;
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		dest_script = GameObject.FindGameObjectWithTag("dest_pos").GetComponent<dest_positions>();
		// Any unset or out-of-range id picks a random slot; with 4 slots, id 7 becomes 0 to 3
		// because the int Range excludes its maximum.
		if(my_pos_id == -1 || my_pos_id >= dest_script.dest_pos.Length){
			my_pos_id = Random.Range(0, dest_script.dest_pos.Length);
		}
		agent.Warp(transform.position);
		agent.SetDestination(dest_script.dest_pos[my_pos_id].position);
		agent.speed = Random.Range(7.0f, 9.0f);
		anim.CrossFade(animations[0], 0.01f);
		current_animation = animations[0];
		is_running  = true;
		target_point = dest_script.dest_pos[my_pos_id].position;
		gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
	}
	

	void Update () {
		if(is_dead || gui_script.Mode != 0){return;}
		if(is_running){
			counter ++;
			if(counter >= 5){
				counter = 0;
				float dist = Vector3.Distance(target_point, transform.position);
				// Within 1 unit counts as arrived: the agent stops, its path is cleared and the
				// shooting clip animations[5] becomes current.
				if(dist <= 1.0f){
					is_running = false;
					agent.Stop(true);
					agent.ResetPath();
					current_animation = animations[5];
				}	
			}
		}else{
			transform.LookAt(player_pos);
		}
		// Replays the current clip whenever it has finished, so each pass of the shooting clip
		// spawns exactly one bullet.
		if(!anim.IsPlaying(current_animation)){
			anim.CrossFade(current_animation, 0.01f);
			if(current_animation == animations[5]){
				GameObject bullet_object = Instantiate(bullet_prefab, bullet_fire_pos.position, Quaternion.identity);
				enemy_bullet_mover bullets_script = bullet_object.GetComponent<enemy_bullet_mover>();
				// The int overload Range(-2, 2) yields -2 to 1 on x; y varies from 1.5 below to
				// 0.5 above the camera.
				bullets_script.target = new Vector3(cam_transform.position.x + Random.Range(-2, 2), cam_transform.position.y + Random.Range(-1.5f, 0.5f), cam_transform.position.z);
				bullet_count ++;
				// Bullets 5, 10, 15 and so on are retargeted at the stored player position
				// instead.
				if(bullet_count % 5 == 0){
					bullets_script.target = player_pos;
				}
			}
		}
	}
	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Bullet")){
			Damage damage_value = other.gameObject.GetComponent<Damage>();
			if(damage_value != null){
				health_value -= damage_value.damage; 
				// A hit over 80 damage sends explode with this position to every other
				// enemy_soldier, and those within 15 units lose 100 health.
				if(damage_value.damage > 80){
					GameObject[] enemy_soldier = GameObject.FindGameObjectsWithTag("enemy_soldier");
					if(enemy_soldier.Length > 0){
						foreach(GameObject soldier in enemy_soldier){
							if(soldier != null && soldier != gameObject){
								soldier.SendMessage("explode", transform.position);
							}
						}
					}
				}
			}else{
				// A bullet without Damage deals a flat 50, so two such hits kill.
				health_value -= 50;
			}
			Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
			// The is_soldier_dead guard keeps later hits from counting the same kill again.
			if(health_value <= 0 && !is_soldier_dead){
				gameObject.tag = "dead_soldier";
				is_dead = true;
				agent.Stop();
				anim.Stop();
				anim.CrossFade(animations[4], 0.1f); 
				current_animation = animations[4];
				is_soldier_dead = true;
				GameManager.soldier_killed ++;
				if(GameObject.FindGameObjectWithTag("ingamegui") != null){
					GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_soldier_killed");
				}
				Destroy(gameObject, 4.0f);
				other.gameObject.SendMessage("Active");
			}
		}
	}
	public void damage_is(float damage_rec){
		if(!is_soldier_dead){
			health_value -= (int)damage_rec;
			Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
			if(health_value <= 0){
				gameObject.tag = "dead_soldier";
				is_dead = true;
				agent.Stop();
				anim.CrossFade(animations[4], 0.01f);
				current_animation = animations[4];
				is_soldier_dead = true;
				GameManager.soldier_killed ++;
				if(GameObject.FindGameObjectWithTag("ingamegui") != null){
					GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_soldier_killed");
				}
				Destroy(gameObject, 4.0f);
			}
		}
	}

	public void explode(Vector3 point){
		if(!is_soldier_dead){
			float dist = Vector3.Distance(transform.position, point);
			if(dist <= 15){
				// Hands the body to physics with gravity on.
				GetComponent<Rigidbody>().isKinematic = false;
				GetComponent<Rigidbody>().useGravity = true;
				health_value -= 100;
				Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
				if(health_value <= 0){
					gameObject.tag = "dead_soldier";
					is_dead = true;
					agent.Stop();
					// Plays the explosion death clip at 0.8 speed.
					anim[animations[6]].speed = 0.8f;
					anim.CrossFade(animations[6], 0.01f);
					current_animation = animations[6];
					GameManager.soldier_killed ++;
					if(GameObject.FindGameObjectWithTag("ingamegui") != null){
						GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_soldier_killed");
					}
					is_soldier_dead = true;
					Destroy(gameObject, 4.0f);
				}
			}
		}
	}

	public void die_with_air_strike(){
		if(!is_soldier_dead){
			
				// 1000 is well above the starting 100 and health only falls, so this always kills
				// a living soldier.
				health_value -= 1000; 
			
			Instantiate(blood_prefab, blood_ins_pos.position, Quaternion.identity);
			if(health_value <= 0){
				gameObject.tag = "dead_soldier";
				is_dead = true;
				agent.Stop();
				anim.CrossFade(animations[4], 0.01f);
				current_animation = animations[4];
				is_soldier_dead = true;
				GameManager.soldier_killed ++;
				if(GameObject.FindGameObjectWithTag("ingamegui") != null){
					GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_soldier_killed");
				}
				if(air_strike_explosion != null){
					Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
				}
				Destroy(gameObject, 4.0f);
			}
		}
	}

	/// <summary>
	/// Only takes effect if called before Start, which reads my_pos_id once.
	/// </summary>
	public void my_spawn_id(int id){
		my_pos_id = id;
	}
}
