using UnityEngine;
using System.Collections;

public class OrderUploader : MonoBehaviour {
	public static OrderUploader inst;
	private int failedCount = 0;
	
	private OrderType orderType = OrderType.FIGURINE;
	private void Awake() {
		inst = this;	
	}
	
	
	public void StartUpload(OrderType orderType) {
		this.orderType = orderType;
		StartCoroutine (UploadOrder());
	}
	
	/// <summary>
	/// Each character is a digit or a letter with even odds; letters are upper or lower case with
	/// even odds. Length 10 gives a 10-character string.
	/// </summary>
	public string GenerateRandomString(int length) {
		string chars = string.Empty;
		
		for (int i = 0; i < length; i++) {
			if (Random.Range(0, 2) == 1) {
				chars += Random.Range (0, 10);
			}
			else {
				// Codes 65 to 90 are 'A' to 'Z'; the upper bound of the int Random.Range is
				// exclusive.
				string str = System.Convert.ToChar(Random.Range(65, 91)).ToString();
				if (Random.Range (0,2) == 1)
					str = str.ToLower();
				chars += str;
			}
		}
		
		return chars;
	}
	
	private IEnumerator UploadOrder() {
		
		
		//This is a display of our current monster as a string. Even if we mess around with
		//it between the last save, this code will make any appropriate changes.
		string txtFile = PlayerPrefs.GetString("PrintDesignString");
		
		Debug.Log(txtFile);
		
		//Gets our monster in bytes to be sent as a fie with the form.
		byte[] monsterData = System.Text.Encoding.UTF8.GetBytes(txtFile);
		
		//names our monster file
		string fileName = "monsterDesign.txt";
		
		//our name value pairs
		WWWForm form = new WWWForm();
		
		// Time of day plus a random suffix names the server folder; the same name is used below to
		// fetch the file back and confirm the upload.
		string newDirectory = System.DateTime.UtcNow.ToString("hhmmss") + GenerateRandomString(10);
		
		switch (orderType) {
		case OrderType.FIGURINE:
			form.AddField("action", "Monster Upload");
			break;
		case OrderType.SHIRT_CUSTOM:
			form.AddField("action", "Shirt Upload");
			break;
		case OrderType.SHIRT_PREMADE:
			form.AddField("action", "Premade Shirt Upload");
			break;
		}
		
		form.AddField("language", Application.systemLanguage.ToString());
		
		// Declares the field before the binary part with the same name is attached.
		form.AddField("file", "file");
		
		//data being sent with the form
		form.AddBinaryData("file", monsterData, fileName, "text/plain");
		
		if (orderType == OrderType.FIGURINE) {
			if (MonsterObject.Instance.usingCustomTexture) {
				string saveLoc = System.IO.Path.Combine(Application.persistentDataPath, "CustomTexturePrint.png");
				
				if (System.IO.File.Exists(saveLoc)) {
					form.AddField("paint", "file");
					form.AddBinaryData("paint", System.IO.File.ReadAllBytes(saveLoc), "CustomPaint.png", "image/png");
				}
			}
		}
		else if (orderType == OrderType.SHIRT_CUSTOM) {
			string saveLoc = System.IO.Path.Combine(Application.persistentDataPath, "HighResScreenshot.png");
				
				if (System.IO.File.Exists(saveLoc)) {
					form.AddField("image", "file");
					form.AddBinaryData("image", System.IO.File.ReadAllBytes(saveLoc),
						MonsterObject.Instance.shirtSize.ToString() + "Shirt.png", "image/png");
				}
		}
		
		form.AddField("directory", newDirectory);
		
		
		//Send our file & values to the PHP displayers
		WWW w = new WWW(ParseManager.GetVariable("UploadPHPAddress", "http://www.monsterapp.example/MonsterApp/CustomMonsters/NewMonsterUploader.php"), form);
		// Waits until the request finishes before reading error or text.
		yield return w;
		
		
		//is there an error? if no error, continue
		if(w.error == null) {
			Debug.Log (w.text);
			
			//Had there been a more serious error (like could not create the file),
			//it would return that here.
			if (w.text.Contains("Success")) {
				
				//if file is uploaded and fully loaded, check whether file was uploaded or not
				if (w.uploadProgress == 1 && w.isDone == true) {
					
					//wait 2 seconds
					yield return new WaitForSeconds(2f);
						
					WWW checker = null;
					switch (orderType) {
					case OrderType.FIGURINE:
						// The checker path must match the folder the server uses for each order
						// type.
						checker = new WWW("http://www.monsterapp.example/MonsterApp/CustomMonsters/Monsters/"+ newDirectory + "/" + fileName);
						break;
					case OrderType.SHIRT_CUSTOM:
						checker = new WWW("http://www.monsterapp.example/MonsterApp/CustomMonsters/Shirts/"+ newDirectory + "/" + fileName);
						break;
					case OrderType.SHIRT_PREMADE:
						checker = new WWW("http://www.monsterapp.example/MonsterApp/CustomMonsters/PremadeShirts/"+ newDirectory + "/" + fileName);
						break;
					}
					
					yield return checker;
					
					// An upload only counts when the fetched file has text containing "Monster";
					// every other outcome adds one failure.
					if (checker.error == null) {
						//if it can load the monster file & it is not empty, continue
						if (checker.text != null && checker.text != string.Empty) {
							//if monster file holds no monster it is not valid
							if (checker.text.Contains("Monster")) {
								
								//success!
								print ("Confirmed file uploaded " + fileName);
								// Resets the counter so a later order gets its own retries.
								failedCount = 0;
								
								OrderManager.inst.SuccessfulUpload();
								OrderManager.inst.ClearPaymentData();
							}
							//otherwise try again until successful
							else {
								print ("Monster file " + fileName + " is invalid");
								failedCount++;
							}
						}
						//if monster file is empty
						else {
							print ("Monster File " + fileName + " is empty");
							failedCount++;
						}
					}
					
					//otherwise if it can't load
					else {
						print ("Error uploading file");
						print (checker.error);
						failedCount++;
					}
				}
			}
			else {
				failedCount++;
			}
		}
		//otherwise it has an error, retry or tell computer to stop trying
		else {
			print ("Error");
			print (w.error);
			failedCount++;
		}
		
		
		// Starts a fresh coroutine for each retry, so up to five attempts run in a row before
		// OrderUploadFailed is reported and the counter is reset.
		if (failedCount > 0) {
			if (failedCount < 5) {
				StartCoroutine (UploadOrder());
			}
			else {
				failedCount = 0;
				OrderManager.inst.OrderUploadFailed();
			}
		}
		
	}
}
