/*
 * Drives one gameplay run, choosing its mode from GameManager.stage. Stages below 80 play scripted
 * waves from GameManager.DataInstace, stages 80 to 87 spawn one solo boss, and higher stages run
 * the endless "Black Hole" mode. Start resets shared GameManager state, picks the background, and
 * schedules the first spawn two seconds later. It preloads the needed enemy prefabs into the
 * SpawnPool before that spawn. Each spawned enemy is added to GameManager.AllEnemy and reports its
 * death to OnDeath, which grants experience and zodiac charge. Win and Lose exclude each other,
 * then show a result panel and maybe an ad or a rating prompt.
 */
using Heyzap;
using PathologicalGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Firebase.Analytics;

namespace Spine
{
	public class UIGamePlayController : MonoBehaviour
	{
		private SpawnPool pool;

		private Vector3 PosInstance;

		public Transform pointMid;

		public Transform pointInstanceBG;

		public Transform pointInstancePlatform;

		private bool checkWin;

		private bool checkLose;

		/// <summary>
		/// Index of the next enemy to spawn within the current wave row.
		/// </summary>
		private int countEnemyofTurn;

		/// <summary>
		/// Number of wave rows fully spawned so far; all waves are out when it equals the stage's
		/// row count.
		/// </summary>
		private int countWave;

		private int Enemy;

		private int currentExp;

		private int ExpStage;

		private int crrStage;

		/// <summary>
		/// countKill counts kills for the result panels; countKill1 drives the endless boss bands
		/// and is reset after the last boss.
		/// </summary>
		private int countKill;

		/// <summary>
		/// Counter for the current batch, shared by the boss-stage and endless spawn loops; only
		/// one runs per stage.
		/// </summary>
		private int countTurnEndless;

		private int idBG;

		/// <summary>
		/// Size of each extra batch on every tenth stage. Example: stage 29 gives (2 + 1) * 2 = 6.
		/// </summary>
		private int enemyPerBatch;

		public tk2dTextMesh textMeshMaxWave;

		public tk2dTextMesh textMeshWave;

		private GameObject enemy;

		public GameObject Player;

		public GameObject systemJoytick;

		public GameObject btnPause;

		/// <summary>
		/// Experience granted per kill, computed once in checkExpAndClipExp.
		/// </summary>
		private int ExpS;

		public tk2dClippedSprite clipExp;

		public tk2dClippedSprite clipSpecial;

		public tk2dTextMesh textMeshStage;

		public AudioSource AudioGamePlay;

		public AudioClip[] AudioClipClip;

		public GameObject BtnSpecial;

		public tk2dSprite spriteZodiac;

		public tk2dSprite spriteZodiaceff;

		public Material[] mat;

		public ParticleSystemRenderer particle;

		public ParticleSystemRenderer particleButtonZodiac;

		/// <summary>
		/// Indexed by GameManager.idZodiac, so the ids that show the button are 0 to 3.
		/// </summary>
		private string[] nameSpriteZodiac = new string[]
		{
			"leo",
			"taurus",
			"gemini",
			"cancer"
		};

		/// <summary>
		/// The last enemy id read during preloading.
		/// </summary>
		private int IndexEnemy;

		/// <summary>
		/// Batch size for endless mode: it starts at 8 and grows by one after each batch, up to 24.
		/// </summary>
		private int EnemyEndless = 8;

		private int countBoss;

		private int tierEndless;

		private int countKill1;

		/// <summary>
		/// Current endless stats passed to SetDataEndless. They start at tier 0 and are refreshed
		/// by checkIhpAndIdmg.
		/// </summary>
		private float Ihp = 1f;

		private int Idmg = 1;

		private int ICoin = 20;

		/// <summary>
		/// arrayHp, arrayDmg and arrayCoin are endless-mode tiers indexed by tierEndless, which stops at 8.
		/// All three must keep nine entries.
		/// </summary>
		private float[] arrayHp = new float[]
		{
			1f,
			1.5f,
			2.5f,
			4.5f,
			7f,
			10f,
			12f,
			16f,
			20f
		};

		private int[] arrayDmg = new int[]
		{
			1,
			2,
			3,
			4,
			5,
			6,
			8,
			10,
			12
		};

		private int[] arrayCoin = new int[]
		{
			20,
			30,
			35,
			42,
			50,
			60,
			70,
			85,
			100
		};

		/// <summary>
		/// The distinct enemy ids of a wave stage, filled by checkIndexEnemy. InstanceEnemyBoss1
		/// draws its random enemies from this list.
		/// </summary>
		private List<int> listTam = new List<int>();

		private void Awake()
		{
			this.pool = base.gameObject.GetComponent<SpawnPool>();
			// Removed in OnDestroy so the shared UniRate instance keeps no handler on a destroyed
			// object.
			UniRate.Instance.OnUserAttemptToRate += this.OnUserAttemptToRate;
			GameManager.isMSGamePlay = true;
			HZInterstitialAd.Fetch();
			this.CheckMusic();
		}

		private void Start()
		{
			// The order matters: shared state is cleared and crrStage is set before the
			// experience, pet, and zodiac setup that reads it. Preloading runs now, before the
			// spawn that checkStage delays by two seconds.
			this.SetStaticParam();
			this.checkStage();
			this.checkExpAndClipExp();
			this.checkPet();
			this.checkBtnSpecial();
			this.SetClipSpecial();
			if (this.crrStage < 80)
			{
				this.checkIndexEnemy();
				// Shows the total wave count for the stage.
				this.textMeshMaxWave.text = GameManager.DataInstace[this.crrStage].Length.ToString();
				this.textMeshMaxWave.Commit();
			}
			else if (this.crrStage < 88)
			{
				this.checkIndexBoss();
			}
			else
			{
				this.checkIndexEndLess();
			}
		}

		private void checkBtnSpecial()
		{
			if (GameManager.idZodiac > -1)
			{
				this.BtnSpecial.SetActive(true);
				this.spriteZodiac.SetSprite(this.nameSpriteZodiac[GameManager.idZodiac]);
				this.spriteZodiaceff.SetSprite(this.nameSpriteZodiac[GameManager.idZodiac]);
				this.particle.material = this.mat[GameManager.idZodiac];
			}
			else
			{
				this.BtnSpecial.SetActive(false);
			}
		}

		/// <summary>
		/// Clears the per-run state left in GameManager statics, including the enemy list, drops,
		/// and combo and zodiac flags, so a new run starts from zero. It also undoes any
		/// slow-motion or pause time scale.
		/// </summary>
		private void SetStaticParam()
		{
			Time.timeScale = 1f;
			GameManager.AllEnemy.Clear();
			GameManager.coinDrop = 0;
			GameManager.gemDrop = 0;
			GameManager.isStop = false;
			GameManager.isDmg = false;
			GameManager.isCrazy = false;
			GameManager.isLion = false;
			GameManager.isCR = false;
			GameManager.numberDmgCombo = 0;
			GameManager.BonusGift = 3;
			GameManager.isZodiac = false;
		}

		private void Update()
		{
			if (this.crrStage < 80)
			{
				// Win when no enemies are left and every wave row has been spawned. checkWin keeps
				// this from firing again on later frames.
				if (this.checkListEnemyDie(0) && !this.checkWin && this.countWave == GameManager.DataInstace[this.crrStage].Length)
				{
					this.Win();
				}
				// Before the first wave is out, countWave is 0, so the label shows "Wave 1"
				// instead.
				if (this.countWave < 1)
				{
					this.textMeshWave.text = "Wave 1";
					this.textMeshWave.Commit();
				}
				else
				{
					this.textMeshWave.text = "Wave " + this.countWave;
					this.textMeshWave.Commit();
				}
			}
			// Checked every frame, so a music setting changed elsewhere takes effect immediately.
			if (GameManager.key_music == 0)
			{
				this.AudioGamePlay.mute = true;
			}
			else
			{
				this.AudioGamePlay.mute = false;
			}
		}

		private void checkPet()
		{
			if (GameManager.idPet >= 0)
			{
				UnityEngine.Object.Instantiate(Resources.Load("Pet/" + GameManager.idPet), new Vector3(this.Player.transform.position.x, -0.7f, 0f), Quaternion.identity);
			}
		}

		private void CheckMusic()
		{
			// Random.Range with ints excludes the upper bound, so one of the first three clips is
			// chosen.
			int num = UnityEngine.Random.Range(0, 3);
			this.AudioGamePlay.clip = this.AudioClipClip[num];
			if (GameManager.key_music == 0)
			{
				this.AudioGamePlay.mute = true;
			}
			else
			{
				this.AudioGamePlay.mute = false;
			}
			this.AudioGamePlay.Play();
		}

		private void OnUserAttemptToRate()
		{
			GameManager.rate = 1;
		}

		private void OnDestroy()
		{
			UniRate.Instance.OnUserAttemptToRate -= this.OnUserAttemptToRate;
		}

		private void checkStage()
		{
			this.crrStage = GameManager.stage;
			if (this.crrStage < 80)
			{
				// Groups of ten stages share a background. Example: stage 73 gives id 7, which
				// InstanceBackground clamps to 5.
				this.idBG = this.crrStage / 10;
				// In the tutorial, no spawn is scheduled and the joystick and pause button stay
				// hidden until StartInstanceStage1 is called.
				if (GameManager.Tutorial == 0)
				{
					this.btnPause.SetActive(false);
					this.systemJoytick.SetActive(false);
				}
				else
				{
					base.Invoke("InstanceEnemy", 2f);
				}
				this.enemyPerBatch = (this.crrStage / 10 + 1) * 2;
				this.textMeshStage.text = "Stage " + (this.crrStage + 1);
			}
			else if (this.crrStage < 88)
			{
				// Boss stages 80 to 87 give ids 0 to 7; endless picks 0 to 5. Ids above 5 are
				// clamped later.
				this.idBG = this.crrStage - 80;
				base.Invoke("InstanceBossSoLo", 2f);
				this.textMeshStage.text = "Boss " + (this.crrStage - 79);
			}
			else
			{
				this.idBG = UnityEngine.Random.Range(0, 6);
				this.textMeshStage.text = "Black Hole";
				base.Invoke("InstanceEnemyEndless", 2f);
			}
			this.textMeshStage.Commit();
			this.InstanceBackground();
		}

		public void StartInstanceStage1()
		{
			this.systemJoytick.SetActive(true);
			this.InstanceEnemy();
		}

		private void checkExpAndClipExp()
		{
			if (this.crrStage < 80)
			{
				// Example: stage 4 gives 10 + 4 * 25 = 110, and pet 0 adds a fifth, giving 132.
				// Stage 80 gives 50 + 80 * 12 = 1010.
				this.ExpS = 10 + this.crrStage * 25;
			}
			else
			{
				this.ExpS = 50 + this.crrStage * 12;
			}
			if (GameManager.idPet == 0)
			{
				this.ExpS += this.ExpS / 5;
			}
			if (GameManager.levelTalentDef[7] > 0)
			{
				// Adds the talent's percentage from Data.TalentDef[7], read at the player's talent
				// level.
				this.ExpS += (int)((float)this.ExpS * Data.TalentDef[7][GameManager.levelTalentDef[7]] / 100f);
			}
			if (GameManager.levelPlayer < 80)
			{
				// The bar's y offset grows by the fraction of the level already earned; OnDeath
				// adds to it and resets it to -1 on level-up. ExpMaxlevelPlayer is indexed by
				// level minus one, so levelPlayer must be at least 1.
				this.clipExp.ClipRect = new Rect(0f, this.clipExp.ClipRect.y + (float)GameManager.Exp / (float)GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1], 1f, 1f);
			}
			else
			{
				this.clipExp.ClipRect = new Rect(0f, 0f, 1f, 1f);
			}
		}

		private void InstanceBackground()
		{
			if (this.idBG > 5)
			{
				this.idBG = 5;
			}
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BG/" + this.idBG));
			gameObject.transform.parent = this.pointInstanceBG;
			gameObject.transform.localPosition = new Vector3(-7f, 0f, 0f);
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Platform/" + this.idBG));
			gameObject2.transform.parent = this.pointInstancePlatform;
			gameObject2.transform.localPosition = Vector3.zero;
		}

		private void OnclickPause()
		{
			AudioController.Instance.SoundButtonAll();
			// A time scale of 0 freezes the game while the pause panel, which gets the stage and
			// this object, is open.
			Time.timeScale = 0f;
			this.systemJoytick.SetActive(false);
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UIGamePlay/systemPause"), this.pointMid.position, Quaternion.identity);
			gameObject.GetComponent<SystemPause>().crStage = this.crrStage;
			gameObject.GetComponent<SystemPause>()._UIGamePlay = base.gameObject;
		}

		public void ShowJoytick()
		{
			this.systemJoytick.SetActive(true);
		}

		/// <summary>
		/// Preloads the pool by spawning and at once despawning one instance of each distinct enemy
		/// id in the stage. It also records those ids in listTam.
		/// </summary>
		private void checkIndexEnemy()
		{
			this.listTam.Clear();
			for (int i = 0; i < GameManager.DataInstace[this.crrStage].Length; i++)
			{
				for (int j = 0; j < GameManager.DataInstace[this.crrStage][i].Length; j++)
				{
					this.IndexEnemy = GameManager.DataInstace[this.crrStage][i][j];
					if (!this.listTam.Contains(this.IndexEnemy))
					{
						GameObject original = (GameObject)Resources.Load("Enemy/" + this.IndexEnemy);
						if (original == null)
						{
							// Logs the id, stage, wave and column of a missing prefab.
							UnityEngine.Debug.Log(this.IndexEnemy.ToString() + this.crrStage + "va" + i + "va" + j);
						}
						this.enemy = pool.Spawn(original, new Vector3(0f, -2.05f, 0f), Quaternion.identity).gameObject;
						this.pool.Despawn(this.enemy.transform);
						this.listTam.Add(this.IndexEnemy);
					}
				}
			}
		}

		private void checkIndexBoss()
		{
			// crrStage - 59 maps stages 80 to 87 to enemy ids 21 to 28, the same mapping
			// InstanceBossSoLo uses.
			GameObject original = (GameObject)Resources.Load("Enemy/" + (this.crrStage - 59));
			this.enemy = pool.Spawn(original, new Vector3(0f, -2.02f, 0f), Quaternion.identity).gameObject;
			this.pool.Despawn(this.enemy.transform);
		}

		private void checkIndexEndLess()
		{
			// Preloads enemy prefabs 0 to 16.
			for (int i = 0; i < 17; i++)
			{
				GameObject original = (GameObject)Resources.Load("Enemy/" + i);
				this.enemy = pool.Spawn(original, new Vector3(0f, -2.02f, 0f), Quaternion.identity).gameObject;
				this.pool.Despawn(this.enemy.transform);
			}
		}

		/// <summary>
		/// Ignored after a loss. Setting checkWin blocks a later Lose, and GameManager.isStop stops
		/// the boss spawn loop.
		/// </summary>
		public void Win()
		{
			if (!this.checkLose)
			{
				this.checkWin = true;
				GameManager.isStop = true;
				// Half speed also stretches the coroutine's scaled two-second wait to about four
				// real seconds.
				Time.timeScale = 0.5f;
				base.StartCoroutine(this.AfterWin());
				Social.ReportScore(GameManager.countEnemy, "LEADERBOARD_ID", delegate(bool success)
				{
					UnityEngine.Debug.Log(success ? "Reported score successfully" : "Failed to report score");
				});
	            FirebaseAnalytics.LogEvent("Win", "WinStage" + crrStage, 1);
	        }
		}

		private IEnumerator AfterWin()
		{
			yield return new WaitForSeconds(2f);
			AudioController.Instance.SoundWin();
			GameManager.progressMission[5]++;
			GameManager.progressMissionDaily[2]++;
			this.systemJoytick.SetActive(false);
			GameObject stWin = UnityEngine.Object.Instantiate(Resources.Load("UIGamePlay/SystemWin")) as GameObject;
			stWin.GetComponent<SystemWinController>().crrStage = this.crrStage;
			stWin.GetComponent<SystemWinController>().countKillE = this.countKill;
			stWin.transform.parent = this.pointMid;
			stWin.transform.localPosition = Vector3.zero;
			// Advances the saved stage only for wave stages. key_stage is raised only when a wave
			// stage unlocks a new highest stage.
			if (GameManager.stage < 80)
			{
				GameManager.stage++;
			}
			if (GameManager.stage > GameManager.key_stage && this.crrStage < 80)
			{
				GameManager.key_stage = GameManager.stage;
			}
			this.CheckshowAdsFull();
			yield break;
		}

		public void Lose()
		{
			if (!this.checkWin)
			{
				this.checkLose = true;
				Time.timeScale = 0.5f;
				GameManager.isStop = true;
				base.StartCoroutine(this.AfterLose());
	            FirebaseAnalytics.LogEvent("Lose", "Lose" + crrStage, 1);
	        }
		}

		/// <summary>
		/// Shows the lose panel after the slowed delay, like AfterWin, but leaves stage progress
		/// unchanged.
		/// </summary>
		private IEnumerator AfterLose()
		{
			yield return new WaitForSeconds(2f);
			AudioController.Instance.SoundLose();
			this.systemJoytick.SetActive(false);
			GameObject stL = UnityEngine.Object.Instantiate(Resources.Load("UIGamePlay/SystemLose")) as GameObject;
			stL.GetComponent<SystemLoseController>().crrStage = this.crrStage;
			stL.GetComponent<SystemLoseController>().countKillE = this.countKill;
			stL.transform.parent = this.pointMid;
			stL.transform.localPosition = Vector3.zero;
			GameManager.progressMission[6]++;
			this.CheckshowAdsFull();
			yield break;
		}

		private bool checkListEnemyDie(int number)
		{
			// True when at most `number` enemies are still listed. With 0, it means the field is
			// clear.
			return GameManager.AllEnemy.Count <= number;
		}

		/// <summary>
		/// Reschedules itself every 2.5 s while waves remain. It starts the next wave only when
		/// three or fewer enemies are alive.
		/// </summary>
		private void InstanceEnemy()
		{
			if (this.countWave < GameManager.DataInstace[this.crrStage].Length && !this.checkWin)
			{
				base.Invoke("InstanceEnemy", 2.5f);
				if (this.checkListEnemyDie(3))
				{
					this.InstanceWave();
				}
			}
			// On every tenth stage (crrStage 9, 19, …), once all waves are spawned, the wave loop
			// is replaced by the repeating extra-batch loop.
			if ((this.crrStage + 1) % 10 == 0 && this.countWave == GameManager.DataInstace[this.crrStage].Length)
			{
				this.InstanceEnemyBoss();
				base.CancelInvoke("InstanceEnemy");
			}
		}

		private void InstanceWave()
		{
			// Spawns one enemy from the current wave row and schedules the next 0.1 s later.
			// Example: a row of three spawns at 0, 0.1 and 0.2 s, then countWave advances and the
			// column resets.
			this.Enemy = GameManager.DataInstace[this.crrStage][this.countWave][this.countEnemyofTurn];
			// Enemies 25 and 13 spawn higher than the usual y of -2.05. X is a random whole number
			// from -11 to 17.
			if (this.Enemy == 25)
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -1f, 0f);
			}
			else if (this.Enemy == 13)
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -1.6f, 0f);
			}
			else
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -2.05f, 0f);
			}
			this.enemy = pool.Spawn(Resources.Load("Enemy/" + this.Enemy) as GameObject, this.PosInstance, Quaternion.identity).gameObject;
			this.enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += this.OnDeath;
			GameManager.AllEnemy.Add(this.enemy);
			this.countEnemyofTurn++;
			if (this.countEnemyofTurn < GameManager.DataInstace[this.crrStage][this.countWave].Length)
			{
				base.Invoke("InstanceWave", 0.1f);
			}
			else
			{
				this.countWave++;
				this.countEnemyofTurn = 0;
			}
		}

		/// <summary>
		/// Every 6 s, while the run is not over, it starts a batch if four or fewer enemies are
		/// alive.
		/// </summary>
		private void InstanceEnemyBoss()
		{
			if (!GameManager.isStop)
			{
				if (this.checkListEnemyDie(4))
				{
					this.InstanceEnemyBoss1();
				}
				base.Invoke("InstanceEnemyBoss", 6f);
			}
			else
			{
				base.CancelInvoke("InstanceEnemyBoss");
			}
		}

		private void InstanceEnemyBoss1()
		{
			this.countTurnEndless++;
			this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -2.05f, 0f);
			GameObject gameObject = pool.Spawn(Resources.Load("Enemy/" + this.listTam[UnityEngine.Random.Range(0, this.listTam.Count)]) as GameObject, this.PosInstance, Quaternion.identity).gameObject;
			gameObject.gameObject.GetComponent<EnemyController>().EnemyKilled += this.OnDeath;
			GameManager.AllEnemy.Add(gameObject);
			// Spawns enemyPerBatch enemies 0.1 s apart, then resets the counter for the next batch.
			if (this.countTurnEndless < this.enemyPerBatch)
			{
				base.Invoke("InstanceEnemyBoss1", 0.1f);
			}
			else
			{
				this.countTurnEndless = 0;
			}
		}

		/// <summary>
		/// Maps stages 80 to 87 to boss ids 21 to 28.
		/// </summary>
		private void InstanceBossSoLo()
		{
			switch (this.crrStage)
			{
			case 80:
				this.Enemy = 21;
				break;
			case 81:
				this.Enemy = 22;
				break;
			case 82:
				this.Enemy = 23;
				break;
			case 83:
				this.Enemy = 24;
				break;
			case 84:
				this.Enemy = 25;
				break;
			case 85:
				this.Enemy = 26;
				break;
			case 86:
				this.Enemy = 27;
				break;
			case 87:
				this.Enemy = 28;
				break;
			}
			if (this.Enemy == 25)
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -1f, 0f);
			}
			else
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -2.05f, 0f);
			}
			this.enemy = pool.Spawn(Resources.Load("Enemy/" + this.Enemy) as GameObject, this.PosInstance, Quaternion.identity).gameObject;
			this.enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += this.OnDeath;
			GameManager.AllEnemy.Add(this.enemy);
		}

		/// <summary>
		/// The endless loop ticks every 5 s and starts a batch when three or fewer enemies are
		/// alive.
		/// </summary>
		private void InstanceEnemyEndless()
		{
			base.Invoke("InstanceEnemyEndless", 5f);
			if (this.checkListEnemyDie(3))
			{
				this.SinhConEndless();
			}
		}

		/// <summary>
		/// tierEndless must stay within 0 to 8 to index the three tier arrays.
		/// </summary>
		private void checkIhpAndIdmg()
		{
			this.Ihp = this.arrayHp[this.tierEndless];
			this.Idmg = this.arrayDmg[this.tierEndless];
			this.ICoin = this.arrayCoin[this.tierEndless];
		}

		private void SinhConEndless()
		{
			this.countTurnEndless++;
			// Ids 0 to 13. These enemies are instantiated directly instead of coming from the
			// pool, and they get the current endless stats.
			this.Enemy = UnityEngine.Random.Range(0, 14);
			if (this.Enemy != 13)
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -2.05f, 0f);
			}
			else
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -1.6f, 0f);
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("Enemy/" + this.Enemy), this.PosInstance, Quaternion.identity) as GameObject;
			gameObject.gameObject.GetComponent<EnemyController>().SetDataEndless(this.Ihp, this.Idmg, this.ICoin);
			gameObject.gameObject.GetComponent<EnemyController>().EnemyKilled += this.OnDeath;
			GameManager.AllEnemy.Add(gameObject);
			if (this.countTurnEndless < this.EnemyEndless)
			{
				base.Invoke("SinhConEndless", 0.1f);
			}
			else
			{
				// Each finished batch makes the next one larger: 8, 9, … up to 24.
				if (this.EnemyEndless < 24)
				{
					this.EnemyEndless++;
				}
				this.countTurnEndless = 0;
			}
			// countKill1 bands from 10 to 2000 kills each spawn their boss (21–27) once, in order,
			// gated by countBoss. Each boss raises tierEndless by one, capped at 8. The boss keeps the
			// old stats; the new tier applies to enemies spawned after it.
			if (this.countKill1 >= 10 && this.countKill1 < 40)
			{
				if (this.countBoss == 0)
				{
					this.InstanceBossEndless(21);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else if (this.countKill1 >= 40 && this.countKill1 < 80)
			{
				if (this.countBoss == 1)
				{
					this.InstanceBossEndless(22);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else if (this.countKill1 >= 80 && this.countKill1 < 150)
			{
				if (this.countBoss == 2)
				{
					this.InstanceBossEndless(23);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else if (this.countKill1 >= 150 && this.countKill1 < 400)
			{
				if (this.countBoss == 3)
				{
					this.InstanceBossEndless(24);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else if (this.countKill1 >= 400 && this.countKill1 < 700)
			{
				if (this.countBoss == 4)
				{
					this.InstanceBossEndless(25);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else if (this.countKill1 >= 700 && this.countKill1 < 1200)
			{
				if (this.countBoss == 5)
				{
					this.InstanceBossEndless(26);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else if (this.countKill1 >= 1200 && this.countKill1 < 2000)
			{
				if (this.countBoss == 6)
				{
					this.InstanceBossEndless(27);
					this.countBoss++;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
			else
			{
				// Kills from 2000 on spawn boss 28. The counters are then reset so the band cycle
				// restarts at 10 kills, while tierEndless stays at its capped value. The same else
				// branch also covers counts below 10, where countBoss is normally not 7.
				if (this.countBoss == 7)
				{
					this.InstanceBossEndless(28);
					this.countBoss = 0;
					this.countKill1 = 0;
					if (this.tierEndless < 8)
					{
						this.tierEndless++;
					}
				}
				this.checkIhpAndIdmg();
			}
		}

		private void InstanceBossEndless(int idBoss)
		{
			if (idBoss != 25)
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -2.05f, 0f);
			}
			else
			{
				this.PosInstance = new Vector3((float)UnityEngine.Random.Range(-11, 18), -1f, 0f);
			}
			this.enemy = (UnityEngine.Object.Instantiate(Resources.Load("Enemy/" + idBoss), this.PosInstance, Quaternion.identity) as GameObject);
			this.enemy.gameObject.GetComponent<EnemyController>().SetDataEndless(this.Ihp, this.Idmg, this.ICoin);
			this.enemy.gameObject.GetComponent<EnemyController>().EnemyKilled += this.OnDeath;
			GameManager.AllEnemy.Add(this.enemy);
		}

		/// <summary>
		/// Subscribed to each spawned enemy's EnemyKilled event, so it runs once per reported kill.
		/// </summary>
		public void OnDeath(object sender, EventArgs e)
		{
			this.countKill++;
			this.countKill1++;
			if (GameManager.levelPlayer < 80)
			{
				GameManager.Exp += this.ExpS;
				this.clipExp.ClipRect = new Rect(0f, this.clipExp.ClipRect.y + (float)this.ExpS / (float)GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1], 1f, 1f);
				// When the level cap is reached, experience restarts at zero, the bar empties to
				// -1, and the player is told to level up.
				if (GameManager.Exp >= GameManager.ExpMaxlevelPlayer[GameManager.levelPlayer - 1])
				{
					GameManager.Exp = 0;
					this.clipExp.ClipRect = new Rect(0f, -1f, 1f, 1f);
					GameManager.levelPlayer++;
					this.Player.GetComponent<PlayerController>().LevelUp();
				}
			}
			// Zodiac charge builds only while a zodiac is chosen and not active.
			if (!GameManager.isZodiac && GameManager.idZodiac > -1)
			{
				GameManager.ExpSpecial++;
				this.SetClipSpecial();
			}
			GameManager.countEnemy++;
		}

		public void SetClipSpecial()
		{
			// The bar's y runs from -1 (empty) to 0 (full). Example: 25 of 50 gives -0.5, and the
			// button stays grey and unclickable.
			if (GameManager.ExpSpecial < 50)
			{
				this.clipSpecial.ClipRect = new Rect(0f, -1f + (float)GameManager.ExpSpecial / 50f, 1f, 1f);
				this.spriteZodiac.color = new Color(0.4f, 0.4f, 0.4f, 1f);
				this.BtnSpecial.GetComponent<BoxCollider>().enabled = false;
				this.particleButtonZodiac.gameObject.SetActive(false);
			}
			else
			{
				// The charge is clamped at 50; when full, the button is lit, clickable and shows
				// the zodiac's particle material.
				GameManager.ExpSpecial = 50;
				this.clipSpecial.ClipRect = new Rect(0f, 0f, 1f, 1f);
				this.spriteZodiac.color = new Color(1f, 1f, 1f, 1f);
				this.BtnSpecial.GetComponent<BoxCollider>().enabled = true;
				this.particleButtonZodiac.gameObject.SetActive(true);
				this.particleButtonZodiac.material = this.mat[GameManager.idZodiac];
			}
		}

		private void CheckshowAdsFull()
		{
			// Every fifth result (countAds 5, 10, …) asks for a rating until the player has tried
			// to rate, which sets rate to 1 through OnUserAttemptToRate.
			if (GameManager.countAds % 5 == 0 && GameManager.countAds > 0 && GameManager.key_stage >= 2 && GameManager.rate == 0)
			{
				UniRate.Instance.PromptIfNetworkAvailable();
			}
			else if (GameManager.key_stage > 5 && this.crrStage >= 80 && GameManager.isShowAds == 0)
			{
				// Both boss and endless stages show a full-screen ad on every result that reaches
				// this branch.
				if (this.crrStage < 88)
				{
					AdsVideoController.ShowAdFull();
				}
				else
				{
					AdsVideoController.ShowAdFull();
				}
			}
			else if (GameManager.key_stage > 5 && GameManager.countAds % 2 == 0 && GameManager.isShowAds == 0)
			{
				// On wave stages, an ad is shown on results where countAds is even.
				AdsVideoController.ShowAdFull();
			}
			// Counted on every call, whether or not anything was shown.
			GameManager.countAds++;
		}
	}
}
