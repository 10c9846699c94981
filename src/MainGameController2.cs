/*
 * Runs a timed round of a serving game. Awake resets the round, Start opens customer creation
 * after two seconds, and Update then runs the clock and seats one random customer at a random free
 * seat. Each spawn closes that gate until reactiveCustomerCreation reopens it after delay seconds.
 * When the clock reaches zero, processGameFinish compares money made with the mission target,
 * shows the win or lose panel and sends every customer-tagged object away. Round state is held in
 * static fields, so it can be read without an instance.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainGameController2 : MonoBehaviour {

public GameObject[] customers;
public bool[] availableSeatForCustomers;
public Vector3[] seatPositions;
public static bool deliveryQueueIsFull;
public static int deliveryQueueItems;
/// <summary>
/// Holds the delivery queue contents; Init empties it when a round starts.
/// </summary>
public static UnityScript.Lang.Array deliveryQueueItemsContent = new UnityScript.Lang.Array();
public float gameTimer = 300;//In seconds
private string remainingTime;
private int seconds;
private int minutes;
private float badDeliveryPenalty =5;
private int customersAppeared;
private int satisfiedCutomer;
private int angryCustomer;
/// <summary>
/// Seconds between one customer spawn and the next; Init sets it to 12.
/// </summary>
private int delay;
private bool canCreateNewCustomer;
public static int totalMoneyMade;
private int totalMoneyLost;
public int mission = 1200;
public static int maxSlotState = 6;
public static bool gameIsFinished;
public static int slotState;
public GameObject moneyText;
public GameObject missionText;
public GameObject timeText;
public AudioClip timeEndSfx;
public AudioClip winSfx;
public AudioClip loseSfx;
public AudioSource backgroundMusic;
public GameObject Win;
public GameObject Lose;
PAGE currentPage = PAGE.GAME;
/// <summary>
/// Rebuilt on every monitorAvailableSeats call and read right after it by Update.
/// </summary>
private UnityScript.Lang.Array freeSeatIndex = new UnityScript.Lang.Array();


public virtual void  Awake (){
      Init();
      Win.SetActive(false);
      Lose.SetActive(false);
      // Awake clears the saved value; a win later sets it to 3.
      PlayerPrefs.SetInt("SavedLevel2",0);
}

 
 public virtual void  Init (){
	remainingTime = gameTimer.ToString();
	Application.targetFrameRate = 50;	
	slotState = 0;			
	maxSlotState =6;
	deliveryQueueIsFull = false;
	deliveryQueueItems = 0;
	deliveryQueueItemsContent.clear();
	customersAppeared = 0;
	satisfiedCutomer = 0;
	angryCustomer =0;
	totalMoneyMade = 0;
	totalMoneyLost = 0;
	gameIsFinished = false;
	delay = 12;
	canCreateNewCustomer = false;
	for(int i = 0; i < availableSeatForCustomers.Length; i++){
		availableSeatForCustomers[i] = true;
	}
 }
 
 
 /*
  * Indicates customers to sit into chair after a few seconds
  */
 public virtual IEnumerator  Start (){
	yield return new WaitForSeconds(2);
	canCreateNewCustomer = true;
 }
 
 
 /*
  * We permanently run an update in order to Add Or remove customers
  */
 public virtual void  Update (){
	// The queue counts as full at six or more items, whatever deliveryQueueItems was set to.
	if (deliveryQueueItems>= 6) {
		deliveryQueueIsFull = true;
	} else {
		deliveryQueueIsFull = false;
	}
	if(!gameIsFinished){
		manageClock();
		manageGuiTexts();
	}
	/*
	 *  ADD CUSTOMERS TO THE SCENE
	 */
	if (canCreateNewCustomer && !gameIsFinished) {
		// The free-seat check must run first, since it refreshes freeSeatIndex. When no seat is
		// free it returns a boxed 0, which equals 0; an array never does.
		if (!monitorAvailableSeats().Equals(0)) {
			// The int overload of Random.Range excludes its maximum, so the index stays within the
			// free-seat list.
			createCustomer((int)freeSeatIndex[UnityEngine.Random.Range(0,freeSeatIndex.length)]);
		} else {
			print("No free seat is available!");
		}
	}
	
 }
 
 /*
  * Creates a customer at the given seat
  */
 public virtual void  createCustomer ( int _seatIndex  ){
	// Closing the gate first limits spawning to one customer per delay period.
	canCreateNewCustomer = false;
	StartCoroutine(reactiveCustomerCreation());
	GameObject customerGo = customers[UnityEngine.Random.Range(0,customers.Length)];
	Vector3 seatPosition = seatPositions[_seatIndex];
	availableSeatForCustomers[_seatIndex] = false;
	GameObject customer = (GameObject)Instantiate(customerGo,seatPosition,Quaternion.Euler(0,180,0));
	(customer.GetComponent(typeof(CustomerController))as CustomerController).mySeat = _seatIndex;
	
}


/*
 *  Make new customer eligible for addition
 */
public virtual IEnumerator  reactiveCustomerCreation (){
	yield return new WaitForSeconds(delay);
	canCreateNewCustomer = true;}
	
/*
 *  Return Available Seats For The New Customer
 */
public virtual object  monitorAvailableSeats (){
	freeSeatIndex = new UnityScript.Lang.Array();	
	for(int i = 0; i < availableSeatForCustomers.Length; i++){
		if(availableSeatForCustomers[i]){
			freeSeatIndex.Add(i);
		}
	}
	// The return type is object because the result is either the index list or 0.
	return freeSeatIndex.length>0 ? freeSeatIndex : 0;
}

/*
 * This Function manages updating gui texts
 */
public virtual void  manageGuiTexts (){
	(moneyText.GetComponent(typeof(TextMesh))as TextMesh).text = "$"+totalMoneyMade;
	(missionText.GetComponent(typeof(TextMesh))as TextMesh).text = "$"+mission;
	(timeText.GetComponent(typeof(TextMesh))as TextMesh).text = remainingTime;
}


/*
 * This Function manages game Clock
 */
public virtual void  manageClock (){
	// For example, with 300 seconds and 10.2 elapsed, CeilToInt(289.8) is 290. That gives 50
	// seconds and 4 minutes, shown as "04 : 50".
	seconds = Mathf.CeilToInt(gameTimer-Time.timeSinceLevelLoad) % 60;
	minutes = Mathf.CeilToInt(gameTimer-Time.timeSinceLevelLoad) / 60;
	if(seconds == 0 && minutes == 0) {
		// Once this flag is set, Update stops calling manageClock, so the finish coroutine starts
		// once.
		gameIsFinished = true;
		StartCoroutine(processGameFinish());
	}	
	remainingTime=string.Format("{0:00} : {1:00}", minutes, seconds);
}


/*
 * This Function Plays Sound Effects
 */

public virtual void  playSfx ( AudioClip _sfx  ){
	// audio is the AudioSource on this object; PlayOneShot lets clips overlap.
	audio.PlayOneShot(_sfx);
}


/*
 * This Function Handle Game Finish Event
 */
public virtual IEnumerator  processGameFinish (){
	backgroundMusic.Stop();
	playSfx(timeEndSfx);
	// Reaching the target exactly counts as a win: 1200 against a mission of 1200 wins.
	if(totalMoneyMade  >= mission ){
		playSfx(winSfx);
		Win.SetActive(true);
		currentPage = PAGE.WIN;
		// Victory level 2 pessed
		PlayerPrefs.SetInt("SavedLevel2",3);
		print("We beat the mission :))))");
	}else {
		print("better luck next time :((((");
		playSfx(loseSfx);
		Lose.SetActive(true);
		currentPage = PAGE.LOSE;
	}
	// The result shows for 1.5 seconds before customers are sent off.
	yield return new WaitForSeconds(1.5f);
	print("game is finished");
	GameObject[] customersInScene = GameObject.FindGameObjectsWithTag("customer");
	if(customersInScene.Length>0){
		foreach(GameObject g in customersInScene){
			StartCoroutine((g.GetComponent(typeof(CustomerController)) as CustomerController).leave());}}}

public virtual void OnApplicationQuit()
{
	// Quitting from the win page stores the win value again.
	if(currentPage == PAGE.WIN)
		PlayerPrefs.SetInt("SavedLevel2",3);
}	
}
