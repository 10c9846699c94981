/*
 * Runs one timed level of a serving game: it counts down from gameTimer, spawns a random customer
 * prefab at a free seat, and at time zero compares the money made with mission to show Win or Lose
 * and send every customer away. Awake calls Init to reset the static counters, which outlive a
 * scene load because they are static. Start's two-second wait then enables spawning. Each spawn
 * clears canCreateNewCustomer until a coroutine sets it again, so at most one customer appears per
 * delay.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class MainGameController4 : MonoBehaviour
{
	public GameObject[] customers;
	/// <summary>
	/// Parallel to seatPositions by index: true means the seat is free; Init sets every entry true
	/// and createCustomer sets the chosen one false.
	/// </summary>
	public bool[]		availableSeatForCustomers;
	public Vector3[]	seatPositions;
	/// <summary>
	/// Static so other scripts can read it through the class name; Update sets it true whenever
	/// deliveryQueueItems is 6 or more.
	/// </summary>
	[System.NonSerialized]
	public static bool	deliveryQueueIsFull;
	[System.NonSerialized]
	public static int	deliveryQueueItems;

	[System.NonSerialized]
	public static Array deliveryQueueItemsContent = new Array();

	public float gameTimer = 300; // game duration in seconds

	private string remainingTime;//string to display remaining time
	private int seconds;
	private int minutes;

	private float badDeliveryPenalty = 5;

	private int customersAppeared = 0;
	private int satisfiedCutomer = 0;
	private int angryCustomer = 0;

	private int delay = 12;//in seconds
	private bool canCreateNewCustomer = false;

	[System.NonSerialized]
	public static int totalMoneyMade = 0;

	private int totalMoneyLost = 0;

	public int mission = 1200;

	[System.NonSerialized]
	public static bool gameIsFinished = false;
	[System.NonSerialized]
	public static int slotState = 0;
	[System.NonSerialized]
	public static int maxSlotState = 6;

	public GameObject moneyText;
	public GameObject missionText;
	public GameObject timeText;

	public AudioClip timeEndSfx;
	public AudioClip winSfx;
	public AudioClip loseSfx;

	public AudioSource backgroundMusic;

	public GameObject Win;
	public GameObject Lose;

	private PAGE currentPage = PAGE.GAME;


	/// <summary>
	/// Rebuilt by monitorAvailableSeats on each spawn attempt and read by Update right after, so it
	/// lists the seats free at that moment.
	/// </summary>
	private Array freeSeatIndex = new Array();

	public virtual void Awake () 
	{
		//reset game coins each independent scene play
		Init ();
		//hide Win and Lose message on start
		Win.SetActive(false);
		Lose.SetActive(false); 

		//save Level data
		PlayerPrefs.SetInt("SavedLevel4", 0);
	}

	public virtual void Init()
	{
		remainingTime = gameTimer.ToString();
		Application.targetFrameRate = 50;
		slotState = 0;
		maxSlotState = 6;
		deliveryQueueIsFull = false;
		deliveryQueueItems = 0;
		deliveryQueueItemsContent.clear();
		customersAppeared = 0;
		satisfiedCutomer = 0;
		angryCustomer = 0;
		totalMoneyMade = 0;
		totalMoneyLost = 0;
		gameIsFinished = false;
		delay = 12;
		canCreateNewCustomer = false;
		for(var  i = 0; i < availableSeatForCustomers.Length; i++)
			availableSeatForCustomers[i] = true;
	}

	/// <summary>
	/// Holds off spawning for two seconds; with delay 12 the first customer comes at about 2 s and
	/// the next near 14 s.
	/// </summary>
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(2);
		canCreateNewCustomer = true;
	}

	public virtual void Update () 
	{
		//monitor deilvery full
		if(deliveryQueueItems >= 6)
			deliveryQueueIsFull = true;

		else
			deliveryQueueIsFull = false;


		//update game clock
		if(!gameIsFinished)
		{
			manageClock();
			manageGuiTexts();
		}


		//generate new customer at random seat index from void free seats
		if(canCreateNewCustomer && !gameIsFinished)
		{
			if(!monitorAvailableSeats().Equals(0))
			   { 
				//create customer 
				createCustomer((int)freeSeatIndex[UnityEngine.Random.Range(0, freeSeatIndex.length)]);
			   }

			else
			{
				print("No free seat is available!");
			}
		}
	}

	/// <summary>
	/// Clears the spawn flag before anything else and starts the timer that sets it again, so
	/// Update cannot spawn twice within delay; the seat is marked taken and its index is handed to
	/// the new customer's CustomerController.
	/// </summary>
	public virtual void createCustomer(int _seatIndex)
	{
		canCreateNewCustomer = false;
		StartCoroutine(reactiveCustomerCreation());
		GameObject tmpCustomer = customers[Random.Range(0, customers.Length)];//pick a random customer
		Vector3 tmpPosition = seatPositions[_seatIndex];
		availableSeatForCustomers[_seatIndex] = false;//mark seat to be reserved 

		GameObject go = Instantiate(tmpCustomer, tmpPosition, Quaternion.Euler(0,180,0)) as GameObject;
      	(go.GetComponent(typeof(CustomerController)) as CustomerController).mySeat = _seatIndex;
	}

	public virtual IEnumerator reactiveCustomerCreation()
	{
		yield return new WaitForSeconds(delay);
		canCreateNewCustomer = true;
	}	

	public virtual object monitorAvailableSeats()
	{
		freeSeatIndex = new Array();
		for(var i = 0; i < availableSeatForCustomers.Length; i++)
		{
			if(availableSeatForCustomers[i])
				freeSeatIndex.Add(i);

		}

		if(freeSeatIndex.length > 0)
	    	return freeSeatIndex;
		else
			return 0;
			 	
	}

	public virtual void manageGuiTexts()
	{
		(moneyText.GetComponent(typeof(TextMesh)) as TextMesh).text =  "$" + totalMoneyMade;
		(missionText.GetComponent(typeof(TextMesh)) as TextMesh).text =  "$" + mission;
		(timeText.GetComponent(typeof(TextMesh)) as TextMesh).text =  remainingTime;
	}

	/// <summary>
	/// Example: gameTimer 300 with 29.4 s elapsed gives 270.6, rounded up to 271, so minutes is 4,
	/// seconds 31 and the text reads 04 : 31. Rounding up keeps 00 : 00 hidden until time fully
	/// runs out, and setting gameIsFinished stops Update calling this, so processGameFinish starts
	/// once.
	/// </summary>
	public virtual void manageClock()
	{
		// calculates minutes and seconds from the game duration in seconds, then displays the result in a format of mm : ss like 05 : 30 
		seconds = Mathf.CeilToInt(gameTimer - Time.timeSinceLevelLoad) % 60;
		minutes = Mathf.CeilToInt(gameTimer - Time.timeSinceLevelLoad) / 60;

		if(seconds == 0 && minutes == 0)
		{
			gameIsFinished = true;
			StartCoroutine(processGameFinish());
		}

		remainingTime = string.Format("{0:00} : {1:00}", minutes, seconds);
	}

	public virtual void playSfx(AudioClip _sfx)
	{
		audio.PlayOneShot(_sfx);
	}

	/// <summary>
	/// Earning exactly mission counts as a win. After 1.5 s every object tagged customer has its
	/// leave coroutine started on this controller.
	/// </summary>
	public virtual IEnumerator processGameFinish()
	{
		backgroundMusic.Stop();
		playSfx(timeEndSfx);
		if(totalMoneyMade >= mission)//win level
		{
			playSfx (winSfx);
			Win.SetActive(true);  
			currentPage = PAGE.WIN;

			//save Level data
			PlayerPrefs.SetInt("SavedLevel4", 5);

			print("We beat the mission :))))");
		}
		else//lose level
		{
			print("better luck next time :((((");
			playSfx (loseSfx);
			Lose.SetActive(true);  
			currentPage = PAGE.LOSE;
		}

		yield return new WaitForSeconds(1.5f);
		print ("game is finished");
		var customersInScene = GameObject.FindGameObjectsWithTag("customer");
		if(customersInScene.Length > 0)
		{
			foreach (GameObject tmpCustomer in customersInScene) 
			{		
				StartCoroutine((tmpCustomer.GetComponent(typeof(CustomerController)) as CustomerController).leave());
			}
		}
	}

	/// <summary>
	/// Writes the win value again on quit, only when this session reached the win page.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		//save Level data
		if(currentPage == PAGE.WIN)
			PlayerPrefs.SetInt("SavedLevel4", 5);
	}
}
