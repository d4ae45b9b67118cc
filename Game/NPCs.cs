/*
 * Runs the NPC conversations and the pack (team) screen, drawn with Unity's immediate-mode GUI.
 * setNPCText picks an NPC's opening text from npc. acceptDenyGUI turns the first accept into an
 * NPC-specific code in npcStatus. StoryGUI and QuestGUI then move that code forward page by page
 * until the last page applies a reward to staticV, sets npcStatus back to 0, hides
 * optionsNetwork.showNPC and saves. For the pack keeper, GetPacks downloads a '|'-separated list,
 * PacksGUI shows it and lets the player pick a pack, and PostScore or PostScoreUpdate posts the
 * player's stats. All handlers share the buttonWaited debounce, and Packs is both the raw list and
 * the status text shown while loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NPCs : MonoBehaviour {

/// <summary>
/// Holds either the downloaded pack list or a status message. GetPacks only fetches while it holds
/// one of its three status strings, so setting it back to "Loading.." is what allows a new
/// download.
/// </summary>
public string Packs = "Loading..";
/// <summary>
/// Pack chosen on the join confirm. PostScore sends it and copies it into staticV.pack only when
/// the server answers "done".
/// </summary>
private string packTemp = "Packless";
/// <summary>
/// GetPacks requests this endpoint with no query values; the response body is the '|'-separated
/// pack list.
/// </summary>
private string PacksUrl = "http://www.games.example/highscores/RRPGPacks.php?";
/// <summary>
/// Both PostScore and PostScoreUpdate post their form here and check the reply for the exact text
/// "done".
/// </summary>
private string PostUrl = "http://www.games.example/highscores/ScoresRRPG2.php?";

//script references
public OptionsNetwork optionsNetwork;
public MapController mapController;

/// <summary>
/// Both are ratios against a 480x320 reference screen, read when the component is created. Every
/// Rect in this class is scaled by heightScale: on a 640 px high screen it is 2, so a 40-unit
/// button is 80 px.
/// </summary>
private float widthScale=Screen.width/480f;
private float heightScale=Screen.height/320f;
/// <summary>
/// Debounce flag shared by every button and key handler. ButtonWait clears it for half a second, so
/// one press held across several GUI frames is handled only once.
/// </summary>
private bool buttonWaited = true;
private Vector2 scrollViewVector = Vector2.zero;
private GUIStyle none;
/// <summary>
/// Entries split from Packs. PacksGUI lists every entry but the last one, and the row index also
/// sets that pack's price.
/// </summary>
private string[] packsArray;
/// <summary>
/// The selected entry split on newlines, with [0] being the pack name. While it is non-null and [0]
/// is non-empty, PacksGUI shows the join confirm instead of the player's stats.
/// </summary>
private string[] packsArrayTemp;
private int windowSize;
/// <summary>
/// Recomputed from the row picked in PacksGUI. PostScore deducts it only after the server accepts
/// the join.
/// </summary>
private int packsCost = 100;
/// <summary>
/// Value of staticV.pp at the last update or pick. The "Update Packs" button is shown only while
/// the current pp differs from it.
/// </summary>
private int tempPP;
/// <summary>
/// Counts join attempts. Once it reaches 2, the join confirm is replaced by a time-out message
/// until packWait resets it.
/// </summary>
private int packWaited;

//npc
public string npcText = string.Empty;
public string npc = string.Empty;
/// <summary>
/// State code for the open dialogue. 0 means closed. The other codes are grouped per NPC: 101 pack
/// keeper, 201-203 tanksewer, 301-308 legend, 401-402 songwriter, 501-502 bloodcollector, 601-605
/// news, 701-702 rewards, 801-802 racer, 901-902 nutritionist, and 1001 catapult or engineer.
/// </summary>
public int npcStatus;//set to 0 when leaving npc options
/// <summary>
/// The four values below are quest progress. QuestGUI offers completion at 10, or at 3 for
/// racelaps, and sets them back to 0 when the reward is paid.
/// </summary>
public int songwriter;
public int bloodcollector;
public int racelaps;
public int coconuts;
/// <summary>
/// Once set by the catapult or engineer dialogue, it stops both of them from asking for the 10 DNA
/// again.
/// </summary>
public bool catapultPermission = false;
/// <summary>
/// randR keeps the last roll from setReward. StoryGUI reads it afterwards to decide whether to
/// announce a win.
/// </summary>
private int randA = 0;
private int randR = 0;

/// <summary>
/// Started after each handled press. It holds buttonWaited false for 0.5 s and then re-enables
/// input.
/// </summary>
public IEnumerator ButtonWait()
{
    buttonWaited = false;
    yield return new WaitForSeconds(0.5f);
    buttonWaited = true;
}

/// <summary>
/// Re-enables joining after a two-minute time-out by clearing packWaited.
/// </summary>
public IEnumerator packWait()
{
    yield return new WaitForSeconds(120);
    packWaited = 0;
}

/// <summary>
/// Leaves npcText unchanged when npc matches none of the names below.
/// </summary>
public void setNPCText () //sets the text for the chosen npc
{
    if (npc == "packkeeper")
    {
        // Clearing the selection makes PacksGUI open on the player's stats rather than on an old
        // join confirm.
        packsArrayTemp = null;
        npcText = "Hi " + staticV.name + " i am Phill the pack keeper.\nI keep track of all the packs, points and members.\n\nIt costs DNA to join or switch, but it is free to see available packs and stats.\n\nClick to see more!";
    }
    else if (npc == "tanksewer")
    {
        npcText = "Do not be afraid!\nI am Dave the friendly vegetarian tank'triceratops.\n\nFor just 10 DNA i will heal your health and hunger to full, but first you must hear my story.\n\nYou have " + staticV.dna + "\nGive 10 DNA?";
    }
    else if (npc == "legend")
    {
        npcText = "Thirsty for knowledge " + staticV.name + "?\n\nI am the legendary Necrosaurus, i know a lot of the games secrets, give me some DNA and i will share some with you.\n\nYou have " + staticV.dna + "\nGive 10 DNA?";
    }
    else if (npc == "catapult" && !(catapultPermission))
    {
        // The catapult and engineer texts depend on catapultPermission, so a player who has
        // already paid is not asked for DNA again.
        npcText = "Check out my new invention " + staticV.name + "!\n\nI call it the Catapult!\n\nHowever, i ran out of cats...\n\nYou have " + staticV.dna + "\nGive 10 DNA?";
    }
    else if (npc == "catapult" && catapultPermission)
    {
        npcText = "Check out my new invention " + staticV.name + "!\n\nI call it the Catapult!\n\nHowever, i ran out of cats...\n\nWe recently built another catapult near the volcano too!";
    }
    else if (npc == "engineer" && !(catapultPermission))
    {
        npcText = "The guy at the castle " + staticV.name + " told me people liked his catapult so much he wants another one built ASAP!\n\nHere it is! Catapult express!\n\nPay once per play and you can use both of them anytime.\n\nYou have " + staticV.dna + "\nGive 10 DNA?";
    }
    else if (npc == "engineer" && catapultPermission)
    {
        npcText = "The guy at the castle " + staticV.name + " told me people liked his catapult so much he wants another one built ASAP!\n\nHere it is! Catapult express!\n\nPay once per play and you can use both of them anytime.";
    }
    else if (npc == "rewards")
    {
        // Resets the advert reward state before a new attempt starts.
        AdvertManager.rewardStatus = 0;
        npcText = "Raaaawwwwrrrr!!!\nSo you want to win some rewards do you " + staticV.name + "?\n\nIt is free (for now), Just click for a chance to win a random reward.\n\nGet reward?";
    }
    else if (npc == "news")
    {
        npcText = "Extra Extra read all about it!\nGet the latest bug fixes and improvements news right here!\n\nHello " + staticV.name + "!\n\nFor just 5 DNA you can see the developers un-edited list.\n\nYou have " + staticV.dna + "\nGive 5 DNA?";
    }
    else if (npc == "songwriter")
    {
        npcText = "La la lalalaa la laaa.\nNo no, this will not do, i have a big music rehearsal coming up but i can not seem to get this new song im writing finished.\nYou have to help me " + staticV.name + ".\nTry find a way to inspirate me to finish this song.\n\nHelp?";
    }
    else if (npc == "bloodcollector")
    {
        npcText = "I love the night. It is the only time I feel really alive.\n\nI weaken in daylight, that is why i am under here, i need your help " + staticV.name + " and i will give you a reward.\n\nHelp?";
    }
    else if (npc == "racer")
    {
        npcText = "Ouch my head!  >_<\n\nOh the last thing i remember " + staticV.name + "?\n\nMe and my pack were racing these angry Allosaurus, i think i lost.. why am i still here?\nPerhaps i have to finish running my race before i can move on...\n\nHelp?";
    }
    else if (npc == "nutritionist")
    {
        npcText = "*Sings*\nI've got a lovely bunch of coconuts\nThere they are all standing in a row, Big ones, small ones, some as big as your head...\n..well actually i have not, which is why i need you help " + staticV.name + "!\n\nHelp?";
    }
}

/// <summary>
/// Coroutine. The guard skips the request while another is running, because Packs then reads
/// "Loading...." with four dots. It also skips after a successful load, because Packs then holds
/// the server text.
/// </summary>
public IEnumerator GetPacks()
{
    if (Packs == "Loading.." || Packs == "Loading...." || Packs == "Error getting Packs, try again later.")
    {
    Packs = "Loading....";

    var www = new WWW(PacksUrl);
    yield return www;

    // On a network error, Packs gets the error text. That text passes the guard again, so a later
    // call retries.
    if (!string.IsNullOrEmpty(www.error))
        Packs = "Error getting Packs, try again later.";
    else
    {  
        Packs = www.text;
        
        // The "|"[0] indexing turns the string into the char separator that Split takes here.
        packsArray = Packs.Split("|"[0]);
        
        // Stops one element short of the end, the same range that PacksGUI lists.
        for (int i=0; i < packsArray.Length -1; i++)
        {
            packsArray[i] = packsArray[i].Replace("|", " ");
        }
    }
    }
}

/// <summary>
/// Draws the deny and accept buttons for an NPC's first page. A button is always drawn, but a click
/// or key only counts while buttonWaited is true.
/// </summary>
public void acceptDenyGUI ()
{
    //deny
    if (GUI.Button (new Rect (20*heightScale,225*heightScale,40*heightScale,40*heightScale), "", "deny") || Input.GetKeyDown (KeyCode.JoystickButton3) || Input.GetKeyDown (KeyCode.Q))
    if (buttonWaited)
    {
        // Each handled press plays the attached AudioSource and starts the debounce before any
        // state changes.
        audio.Play();
        StartCoroutine (ButtonWait());
        //close npc
        npcStatus = 0;
        // Closing resets npcStatus and hides the NPC window. The quest counters and
        // catapultPermission are kept.
        optionsNetwork.showNPC = false;
    }
      //accept
    if (GUI.Button (new Rect (80*heightScale,225*heightScale,40*heightScale,40*heightScale), "", "accept") || Input.GetKeyDown (KeyCode.JoystickButton0) || Input.GetKeyDown (KeyCode.E))
    if (buttonWaited)
    {
        audio.Play();
        StartCoroutine (ButtonWait());

        // Each paid branch checks DNA first. With too little DNA, no branch runs, the dialogue
        // stays on its first page and the DNA is not touched.
        if (npc == "tanksewer" && staticV.dna >=10)
        {
            staticV.dna -= 10;
            npcStatus = 201;
            npcText = "A long time ago.. deadly Aliens invaded Earth.\nLosing the battle the humans experimented and infused themselves with vicious predator animals in an attempt to beat the Aliens.\n\nThey failed..\n\nI am a result of that experiment...";

        }
        else if (npc == "legend" && staticV.dna >=10)
        {
            staticV.dna -=10;
            npcStatus = 301;
            npcText = "Chat commands:\n/cam first person view, /clear clear chat, /time, /pp, /pack, /dna, /graphics, /fps.\n\nExample of /say : '/say dances with developer' will show in the chat like:\n\n - " +staticV.name + " dances with developer - ";

        }
        
        else if (npc == "catapult" || npc == "engineer")
        {
        // Passes when permission is already held, or when at least 10 DNA is available without it.
        if (!(catapultPermission) && staticV.dna >=10 || catapultPermission)
        {
            // Charges only a player without permission. For example, 12 DNA and no permission
            // leaves 2 DNA and goes to 1001, while a player with permission goes to 1001 for free.
            if (!(catapultPermission) && staticV.dna >= 10)
            staticV.dna -=10;
            npcStatus = 1001;
            npcText = "Use the catapult as much as you would like " + staticV.name + ", for fun or travel.\n\nStand on the end and press to launch yourself.\n\nIf you rejoin, make sure to ask me permission again though!";

        }}
        
        else if (npc == "rewards")
        {
            // Sets the player's speed to 1 and turns protection on before the advert loads.
            // StoryGUI turns protection off again on the next page.
            npcStatus = 701;
            mapController.PSN.speed = 1;
            mapController.PSN.protectionOn();
            // Event 9 is sent to the other players only when it is not already the local animation
            // event, so a repeat press does not send it twice.
            if (mapController.PSN.animationEvent != 9)
            {
                mapController.PSN.networkView.RPC("NetworkEvent", RPCMode.Others, 9);
                mapController.PSN.animationEvent = 9;
            }
            mapController.PSN.networkView.RPC("NetworkEvent", RPCMode.Others, 20);
            npcText ="Loading your reward...\n\nClick next to see what random reward you won!\n\nOnly one special reward can be active at the same time, more rewards will be added in the future so remember to check back with me! Rawwwrrr!";
            // Starts the advert reward. StoryGUI reads its result through
            // AdvertManager.rewardStatus on the next page.
            optionsNetwork.loadAdReward ();
        }

        else if (npc == "news" && staticV.dna >= 5)
        {
            staticV.dna -= 5;
            npcStatus = 601;
            npcText = "Its in note form, it has bad grammar, and may not make much sense.\n\nBut at least you can get a preview of all the tiny adjustments that goes into an update.\n\nI will be updated each version so check back often!";
        }
        
        else if (npc == "songwriter")
        {
            // Capping at 10 keeps the shown progress at 100% at most. For example, 12 becomes 10,
            // which shows "100%". The same cap is used for blood and coconuts below.
            if (songwriter > 10)
            songwriter = 10;
            npcStatus = 401;
            npcText = "I sometimes hear music coming from this cave, that is why i come here to practise.\nFind a way to inspirate me "+staticV.name+".\n\nReward: 2 pack points and hunger restored.\n\nSong finished: "+songwriter*10+"%";
        }
        
        else if (npc == "bloodcollector")
        {
            if (bloodcollector > 10)
            bloodcollector = 10;
            npcStatus = 501;
            npcText = "Collect some Allosaurus blood for me... for.. research purposes.. "+staticV.name+".\n\nReward: 2 pack points, health + hunger restored.\n\nBlood donated: "+bloodcollector*10+"%";
        }
        
        else if (npc == "racer")
        {
            npcStatus = 801;
            npcText = "Run around edge of graveyard following the green arrows "+staticV.name+", stay close to them or it will not count. Start from the one next to me.\n\nReward: 1 pack point per lap (3) + health restored.\n\nGraveyard Laps: "+racelaps+"/3";
        }
        
        else if (npc == "nutritionist")
        {
            if (coconuts > 10)
            coconuts = 10;
            npcStatus = 901;
            npcText = "Nutricious, taste great, can also be used for medical reasons, and make great bowling balls if your stranded on a desert island.\nBring me some "+staticV.name+"!\n\nReward: 2 pack points + special balloon (removes other special item)\n\nCoconuts: "+coconuts+"/10";
        }
        
        else if (npc == "packkeeper")
        {
            npcStatus = 101;
            // No new npcText is set here. The pack list is loaded, and PacksGUI draws it using
            // Packs and the arrays.
            StartCoroutine (GetPacks());
        }
    }
}

/// <summary>
/// Handles quest dialogues. The codes 401, 501, 801 and 901 get deny and accept buttons, and every
/// other non-zero code gets the forward arrow that pays out a finished quest.
/// </summary>
public void QuestGUI ()
{
    //accept or close
     if (npcStatus == 401 || npcStatus == 501 || npcStatus == 801 || npcStatus == 901) //quest active
     {
     // Deny here also listens to JoystickButton1, unlike the first page, which uses
     // JoystickButton3.
     if (GUI.Button (new Rect (20*heightScale,225*heightScale,40*heightScale,40*heightScale), "", "deny") || Input.GetKeyDown (KeyCode.JoystickButton1) || Input.GetKeyDown (KeyCode.Q))
     if (buttonWaited)
    {
        audio.Play();
        StartCoroutine (ButtonWait());
        //close npc
        npcStatus = 0;
        optionsNetwork.showNPC = false;
    }
    
    // The accept button is drawn only once the quest goal is reached. For example, racelaps 3 at
    // 801 shows it, and pressing it moves to 802.
    if (
    (npcStatus == 401 && songwriter >= 10) ||
    (npcStatus == 501 && bloodcollector >= 10) ||
    (npcStatus == 801 && racelaps >= 3) ||
    (npcStatus == 901 && coconuts >= 10)
    )
    
     if (GUI.Button (new Rect (80*heightScale,225*heightScale,40*heightScale,40*heightScale), "", "accept") || Input.GetKeyDown (KeyCode.JoystickButton0) || Input.GetKeyDown (KeyCode.E))
    if (buttonWaited)
    {
        audio.Play();
        StartCoroutine (ButtonWait());
        // Moves only from the active code to its "finished" code (x01 to x02). The reward itself
        // is paid on the next forward-arrow press.
        if (npc == "songwriter")
        {
            if (npcStatus == 401)
            {
            npcStatus = 402;
            npcText = "La laa Thank you so much lalala laa "+staticV.name+"!\n\nMy song laa is finished!\n\nMaybe you can be in my next song, but for now, have some pack points and a juicy steak for your hard work!\nlalalal la laaaa..";
            }
        }
        
        else if (npc == "bloodcollector")
        {
            if (npcStatus == 501)
            {
            npcStatus = 502;
            npcText = "Sorry "+staticV.name+", no eternal life.\n\nBut you can have some pack points and a bite of this delicious mouth watering juicy.. 'food'.";
            }
        }
        
        else if (npc == "racer")
        {
            if (npcStatus == 801)
            {
            npcStatus = 802;
            npcText = "Whilst you were running i found out i have been dead for a long time, and there is a grave memorial for me here somewhere. Gone but not forgotten, the great Darko Raptor Racer!\nIt brought a tear to my eye to see a Raptor running again, thank you "+staticV.name+", here are you pack points.";
            }
        }
        
        else if (npc == "nutritionist")
        {
            if (npcStatus == 901)
            {
            npcStatus = 902;
            npcText = "Yay coconuts!\nDid you know they were named by Portuguese sailers, 'coco' means 'grinning face', i think i will name this one Wilson.\n\n"+staticV.name+" here is your pack points and balloon!";
            }
        }
    }
    }
    //forward arrow
    else if (npcStatus !=0)
    if (GUI.Button (new Rect (45*heightScale,215*heightScale,50*heightScale,50*heightScale), "", "arrowR") || 
    Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.JoystickButton0)) if (buttonWaited)
    {
        audio.Play();
        StartCoroutine (ButtonWait());
        
        if (npc == "songwriter")
         {
            // Pays out only at the finished code. It then clears the progress counter, closes the
            // dialogue, shows the message and saves.
            if (npcStatus == 402)
            {
                songwriter = 0;
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("Inspiration to all, hunger restored, + 2 pp.");
                staticV.pp+=2;
                staticV.hungerAmount=100;
                optionsNetwork.save();
            }
         }
         
        else if (npc == "bloodcollector")
         {
            if (npcStatus == 502)
            {
                bloodcollector = 0;
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("Donator, hunger + health restored, + 2 pp.");
                staticV.pp+=2;
                staticV.hungerAmount=100;
                staticV.healthAmount=100;
                optionsNetwork.save();
            }
         }
         
        else if (npc == "racer")
         {
            if (npcStatus == 802)
            {
                racelaps = 0;
                // The player's lap counter is cleared together with racelaps, so both start again
                // from zero.
                mapController.PSN.racelapsTemp = 0;
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("Raptor racer, health restored + 3 pp.");
                staticV.pp+=3;
                staticV.healthAmount=100;
                optionsNetwork.save();
            }
         }
         
        else if (npc == "nutritionist")
         {
            if (npcStatus == 902)
            {
                coconuts = 0;
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("Totally nutty, special balloon + 2 pp.");
                staticV.pp+=2;
                // Applies special item 8 locally and sends the same setup to the other players by
                // RPC, so everyone sees the balloon.
                staticV.special = 8;mapController.PSN.specialSetup(8);
                mapController.PSN.networkView.RPC("specialSetup", RPCMode.Others, 8);
                optionsNetwork.save();
            }
         }
    }
}


/// <summary>
/// Forward-arrow handler for story dialogues. Each press moves npcStatus on by one page, and the
/// last page pays out, closes the dialogue and saves.
/// </summary>
public void StoryGUI ()
{
    if (npcStatus !=0)
    if (GUI.Button (new Rect (45*heightScale,215*heightScale,50*heightScale,50*heightScale), "", "arrowR") || 
    Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.JoystickButton0)) if (buttonWaited)
    {
        audio.Play();
        StartCoroutine (ButtonWait());
        
        if (npc == "tanksewer")
        {
            if (npcStatus == 201)
            {
                npcStatus = 202;
                npcText = "It is rumoured that humans reincarnated full Dinosaurs too, and combined them with weapons, to frighten and defeat the alien invaders.\n\nIt worked! But all too well.. these new hybrids destroyed the aliens and eventually also the humans...";
            }
            else if (npcStatus == 202)
            {
                npcStatus = 203;
                npcText = "..I hope my brothers made it out safe, be careful though, not all of them are as friendly as me.\n\nThank you for listening, i have restored your health and hunger. Here have one pack point too!\nGoodbye for now "+staticV.name+".";
            }
            else if (npcStatus == 203)
            {
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                staticV.hungerAmount = 100;
                staticV.healthAmount = 100;
                mapController.networkAT("Health and hunger restored, + 1 pp.");
                staticV.pp+=1;
                optionsNetwork.save();
            }
        }
        
        else if (npc == "rewards")
        {
            if (npcStatus == 701)
            {
                // Turns off the protection that acceptDenyGUI turned on for the advert, and sends
                // event 21 to the other players.
                mapController.PSN.protectionOff();
                mapController.PSN.networkView.RPC("NetworkEvent", RPCMode.Others, 21);
                npcStatus = 702;
                // Since rewardStatus is set to 1 just before the checks, the branch taken here is
                // the one that resets it to 0 and calls setReward.
                AdvertManager.rewardStatus = 1;
                if (AdvertManager.rewardStatus == 0)
                npcText = "Rawr something went wrong, did you click next too fast?\n\nHows your internet connection?\n\nRawwrr You should see a short video pop up rawrr, try again!";
                
                else if (AdvertManager.rewardStatus == 1)
                {
                    AdvertManager.rewardStatus = 0;
                    setReward();
                }
                
                else if (AdvertManager.rewardStatus == 2)
                npcText = "Rawrr You seemed to have skipped the video before it reached the end.\n\nRandom rewards are only given to those that watch the whole clip! Rawrr";
                
                else if (AdvertManager.rewardStatus == 3)
                npcText ="Rawwrr something went wrong, did you click next too fast?\n\nHows your internet connection?\n\nRawwwrrr You should see a short video pop up rawrr, try again!";
            }
            else if (npcStatus == 702)
            {
                // Announces a win to the player and to the others only when rewardStatus is 1 and
                // the roll was above 3, which is the range where setReward gives a prize.
                if (AdvertManager.rewardStatus == 1 && randR > 3)
                {
                    mapController.networkAT("Winner! You won a reward!");
                    mapController.networkView.RPC("networkAT", RPCMode.Others, staticV.name+" won a reward! waahoooo!!!");
                    mapController.PSN.networkView.RPC("NetworkEvent", RPCMode.Others, 18);
                    mapController.PSN.celebrate ();
                }
                    
                // Code 702 always closes and saves, whatever the announcement check decided.
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                optionsNetwork.save();
                AdvertManager.rewardStatus = 0;
            }
        }
        
        else if (npc == "legend")
        {
            // The legend's tips run as a fixed chain from 301 to 308. Each press shows the next
            // page, and 308 pays the point.
            if (npcStatus == 301)
            {
                npcStatus = 302;
                npcText = "Chat commands for games host:\n/fog, /meteor, /lightning summons the event for all players.'\n\nMeteors can set players on fire if hit, and if in water, lightning will cause twice as much damage!";
            }
            else if (npcStatus == 302)
            {
                npcStatus = 303;
                npcText = "The closer to enemies and players you are when they are defeated, the more pack points you will receive.\n\nChanging your chat colour also changes your name and pack display colour in game, and your on-screen adventure text colour.";
            }
            else if (npcStatus == 303)
            {
                npcStatus = 304;
                npcText = "You can slow down enemies attacks by hitting them, this sometimes causes them to flinch and delays their attacks.\n\nEnemies also have a blind spot directly behind them, creep up and use it to your advantage!";
            }
            else if (npcStatus == 304)
            {
                npcStatus = 305;
                npcText = "Also about enemies, just because they are the same species does not mean they have the same health amount and attack damage.\n\nTheir health regeneration amount depends on how many players are in the game, the more players, the higher the regen will be.";
            }
            else if (npcStatus == 305)
            {
                npcStatus = 306;
                npcText = "Have you seen the secret shanty town area?\n\nRumour has it you can get in jumping off a players back over the wall.\nOr at one side, where the wall and water meet, you might be able to do a risky jump into it.";
            }
            else if (npcStatus == 306)
            {
                npcStatus = 307;
                npcText = "You can now do emotion animations in the chat.\nIt either detects the word when you type normally, or you can put a slash '/' infront to do animation with no chat message.\nType yes, no, wave, bye, hello or lol.\n\nAlso raptors mouths move in game if you or another player is typing!";
            }
            else if (npcStatus == 307)
            {
                npcStatus = 308;
                npcText = "Check back with me after game updates "+staticV.name+" to see if i have anything more to tell you.\n\nUse the knowledge wisely, and as a bonus, have one pack point from me!";
            }
            else if (npcStatus == 308)
            {
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("Legendary Knowledge gained, + 1 pp.");
                staticV.pp+=1;
                optionsNetwork.save();
            }
        }
        
        else if (npc == "catapult" || npc == "engineer")
        {
            // Grants permission only after the DNA was taken in acceptDenyGUI. The permission is a
            // field that save() is not shown to read, and the dialogue says it must be asked for
            // again after rejoining.
            if (npcStatus == 1001)
            {
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("You gained temporary catapult permission.");
                catapultPermission = true;
                optionsNetwork.save();
            }
        }
        
        else if (npc == "news")
        {
            // The news pages chain from 601 to 605, and 605 restores hunger and pays the point.
            if (npcStatus == 601)
            {
                npcStatus = 602;
                npcText = "liquid dev mat disables, see health hunger chat, lol + hello animations, godzilla taller no bk fev, npc darko + quest, water terrain castle, quality terrain adj , !=dm first on triggerexit, food eat angle removed, sendrate added to isdev";
            }
            else if (npcStatus == 602)
            {
                npcStatus = 603;
                npcText = "auto rotate to food, coconut sound increased, eat dropped coconuts easier, action button to drop coconuts now, chat onclose setup only sends if changed, dev pp stops at 100, / removal in names, npc hope added";
            }
            else if (npcStatus == 603)
            {
                npcStatus = 604;
                npcText = "multiple events fixed, old obb extension delete, balloon now in hand, raptors back feathers now show again, 10min afk fix + message, /cam adjustments, updated word censor, bridge chain higher, npc venom & catapult travel";
            }
            else if (npcStatus == 604)
            {
                npcStatus = 605;
                npcText = "The developer usually rewrites and simplifies it all once finished, then adds it to the update section of your store.\n\nGood job too, i would get fired if my news stories were wrote like that! >_<\n\nOh and have a reward from me! ^_^";
            }
            else if (npcStatus == 605)
            {
                npcStatus = 0;
                optionsNetwork.showNPC = false;
                mapController.networkAT("Latest scoop, hunger restored + 1 pp.");
                staticV.pp+=1;
                staticV.hungerAmount=100;
                optionsNetwork.save();
            }
        }
    }
}


/// <summary>
/// Rolls one prize and sets npcText to describe it. It always saves afterwards, even when nothing
/// was won.
/// </summary>
public void setReward ()
{
        // Unity's integer Random.Range excludes its upper bound, so randR is one of 34 values from
        // -17 to 16.
        randR = Random.Range(-17, 17);
            
            // Values -17 to 3 (21 of the 34) win nothing. The bands after that are 4-6 hunger, 7-9
            // health, 10-12 DNA, 13-14 pack points and 15-16 a special item.
            if (randR <= 3)
            npcText = "Rawrr\nThat is unlucky.\n\nYou did not win anything this time..\n\nSorry "+staticV.name+".";
            
            else if (randR <= 6)
            {
                // Adds 0 to 100 points, and nothing here caps the result. For example, 80 hunger
                // plus a roll of 50 stores 130.
                randA = Random.Range(0, 101);
                npcText = "Rawrr Congratulations!\n\nYou have won!\n\nHunger restored by "+randA+" points.";
                staticV.hungerAmount+=randA;
            }
            
            else if (randR <= 9)
            {
                randA = Random.Range(0, 101);
                npcText = "Rawrr Congratulations!\n\nYou have won!\n\nHealth restored by "+randA+" points.";
                staticV.healthAmount+=randA;
            }
            
            else if (randR <= 12)
            {
                // Gives 0 to 20 DNA, so a DNA win can add nothing.
                randA = Random.Range(0, 21);
                npcText = "Rawrr Congratulations!\n\nYou have won!\n\n"+randA+" DNA !";
                staticV.dna+=randA;
            }
            
            else if (randR <= 14)
            {
                // Gives 0 to 2 pack points.
                randA = Random.Range(0, 3);
                npcText = "Rawrr Congratulations!\n\nYou have won!\n\n"+randA+" pack points !";
                staticV.pp+=randA;
            }
            
            else if (randR <= 16)
            {
                // Special items 1 to 8. The item is applied locally and sent to the other players
                // by RPC, the same way as the coconut balloon.
                randA = Random.Range(1, 9);
                staticV.special = randA;mapController.PSN.specialSetup(randA);
                mapController.PSN.networkView.RPC("specialSetup", RPCMode.Others, randA);
                npcText = "Rawrr Congratulations!\n\nYou have won a special item!\n\nSpecial items are only active on multiplayer, and stay with you until death, or it is replaced by another special item.";
            }
            
            optionsNetwork.save();
}

/// <summary>
/// Draws the pack screen. The left side shows the list or the Packs status text. The right side
/// shows either the join confirm for the picked pack or the player's stats with an update button.
/// </summary>
public void PacksGUI()
{
    GUI.Box (
    new Rect(20*heightScale, Screen.height/2 - 90*heightScale, 340*heightScale, 180*heightScale), "", "dORounded");

    GUI.Box(
    new Rect(0, 0, 200*heightScale, 375*heightScale), "", "descOverlay");

    // A pick made from the list below fills packsArrayTemp, which switches this panel to the join
    // confirm.
    if (packsArrayTemp != null && packsArrayTemp[0] != null && packsArrayTemp[0] != string.Empty)
    {
        // With too little DNA, the deny image is drawn with GUI.Box, so it is only a picture and
        // reacts to no click.
        if (packsCost > staticV.dna)
        {
        GUI.Label (new Rect(203*heightScale, Screen.height/2 - 75*heightScale, 142*heightScale, 60*heightScale), "You have "+staticV.dna+" DNA\nYou need '"+packsCost+"' to join\nthe "+packsArrayTemp[0]+" pack.", "labelTextSmall");
        GUI.Box (new Rect (220*heightScale, 162*heightScale, 14*heightScale, 35*heightScale), "", "dnaIcon");
        GUI.Box (new Rect (235*heightScale, 162*heightScale, 14*heightScale, 35*heightScale), "", "dnaIcon");
        GUI.Box (new Rect (250*heightScale, 162*heightScale, 14*heightScale, 35*heightScale), "", "dnaIcon");
        GUI.Box (new Rect (280*heightScale, 160*heightScale, 40*heightScale, 40*heightScale), "", "deny");
        }
        else
        if (packWaited < 2)
        {
        GUI.Label (new Rect(203*heightScale, Screen.height/2 - 75*heightScale, 142*heightScale, 60*heightScale), "You have "+staticV.dna+" DNA\nUse '"+packsCost+"' to join\nthe "+packsArrayTemp[0]+" pack?", "labelTextSmall");
        GUI.Box (new Rect (220*heightScale, 162*heightScale, 14*heightScale, 35*heightScale), "", "dnaIcon");
        GUI.Box (new Rect (235*heightScale, 162*heightScale, 14*heightScale, 35*heightScale), "", "dnaIcon");
        GUI.Box (new Rect (250*heightScale, 162*heightScale, 14*heightScale, 35*heightScale), "", "dnaIcon");
        if (GUI.Button (new Rect (280*heightScale, 160*heightScale, 40*heightScale, 40*heightScale), "", "accept"))
        if (buttonWaited)
        {
            // Counts the join attempt. When the count reaches 2, packWait is started below, and
            // any later pick shows the time-out text until the count is reset.
            packWaited ++;
            packTemp = packsArrayTemp[0];
            audio.Play();
            StartCoroutine (ButtonWait());
            // Clearing the arrays and setting Packs to "Loading.." returns the screen to the stats
            // view and lets GetPacks fetch again.
            packsArray = null;
            packsArrayTemp = null;
            Packs = "Loading..";
            // A pp value more than 500 above ppMax resets pp, renames the player, sets tempBan and
            // skips the post.
            if (staticV.pp > (staticV.ppMax + 500)) //anti cheat
            {
                staticV.pp = 0;
                staticV.name = "cheater";
                staticV.tempBan = 1;
                Packs = "Cheating detected.";
            }
            else
            StartCoroutine(PostScore());
            if (packWaited >= 2)
            StartCoroutine (packWait());
        }
        }
        else
        GUI.Label (new Rect(203*heightScale, Screen.height/2 - 75*heightScale, 142*heightScale, 60*heightScale), "You have been timed-out. Make up your mind! >_<  ", "labelTextSmall");
    }
    
    else
    {
    GUI.Label (new Rect(203*heightScale, Screen.height/2 - 75*heightScale, 142*heightScale, 100*heightScale), "Current pack: "+staticV.pack+"\n\nPack points you have contributed: "+staticV.pp+"\n\nDNA: "+staticV.dna, "labelTextSmall");
    
        //update
        if (tempPP != staticV.pp)
        {
            if (buttonWaited)
            if (GUI.Button (new Rect (300*heightScale, 190*heightScale, 40*heightScale, 40*heightScale), "", "restart"))
            {
                // Setting Packs to "Loading.." lets PostScoreUpdate's later GetPacks call pass its
                // guard.
                Packs = "Loading..";
                tempPP = staticV.pp;
                audio.Play();
                StartCoroutine (ButtonWait());
                StartCoroutine (PostScoreUpdate());
            }
            GUI.Label (new Rect(205*heightScale, 200*heightScale, 100*heightScale, 35*heightScale), "Update Packs", "labelTextCenter");
        }
    }
    
    
    if (packsArray != null)
        {
            //list
        scrollViewVector = GUI.BeginScrollView (new Rect(0*heightScale, 15*heightScale, 220*heightScale, 305*heightScale), scrollViewVector, new Rect(0, 0, 180*heightScale, (windowSize+50)*heightScale), GUIStyle.none, GUIStyle.none);
        
        // i is the row's y offset, 45 units per row. windowSize keeps the last offset, plus 50, as
        // the height of the scroll content.
        int i=0;
            for (int t=0; t < packsArray.Length -1; t++)
            {
                GUI.Label (new Rect(47*heightScale, i*heightScale, 120*heightScale, 35*heightScale), packsArray[t], "labelText");
                GUI.Label (new Rect(150*heightScale, i*heightScale, 35*heightScale, 35*heightScale), "", "arrowR");
                
                if (GUI.Button (new Rect(80*heightScale, i*heightScale, 120*heightScale, 35*heightScale), "", "empty"))
                if (buttonWaited)
                {
                    audio.Play();
                    tempPP = staticV.pp;
                    // Entries are split on newlines, and the "- " and " -" around the first part
                    // are removed. This matches the "name\n- pack -" format passed to
                    // namePackSetup.
                    packsArrayTemp = packsArray[t].Split("\n"[0]);
                    packsArrayTemp[0] = packsArrayTemp[0].Replace("- ", string.Empty);
                    packsArrayTemp[0] = packsArrayTemp[0].Replace(" -", string.Empty);
                    // The first row costs the most, and each row down costs 200 less. With 6
                    // entries (rows t=0 to 4), t=0 costs (6-2)*200 = 800, t=1 costs 600 and t=4
                    // costs 0.
                    packsCost = ((packsArray.Length -2)*200) - t*200;
                    StartCoroutine (ButtonWait());
                }

            i += 45;
            windowSize = i;
            }
            
            GUI.EndScrollView();
            
            //scroll bar
            scrollViewVector = GUI.BeginScrollView (new Rect(0*heightScale, 15*heightScale, 35*heightScale, 305*heightScale), scrollViewVector, new Rect(0, 0, 35*heightScale, (windowSize+50)*heightScale), false, false);
            
            GUI.EndScrollView();
            
            
        }
        
        else
        GUI.Label (new Rect(47*heightScale, Screen.height/2 - 75*heightScale, 120*heightScale, 100*heightScale), Packs, "labelTextSmall");

}

/// <summary>
/// Coroutine that posts the player's stats with the picked pack and device identifiers. Only the
/// exact reply "done" applies the join, and any other reply puts the error text in Packs.
/// </summary>
public IEnumerator PostScore()
    {
    WWWForm form = new WWWForm();
    form.AddField("name", staticV.name);
	form.AddField("dna", staticV.dna);
	form.AddField("pp", staticV.pp);
	form.AddField("pack", packTemp);
    form.AddField("uniqueID", SystemInfo.deviceUniqueIdentifier);
    form.AddField("deviceModel", SystemInfo.deviceModel);
    
		var www = new WWW(PostUrl, form);	
		yield return www;
    if (www.text == "done")
    {
        staticV.pack = packTemp;
        // packsCost is read after the request returns, so it is whatever price was last set when
        // the reply arrives.
        staticV.dna-= packsCost;
        npcStatus = 0;
        optionsNetwork.showNPC = false;
        mapController.networkAT("You joined the "+staticV.pack+" pack!");
        // The join is shown locally and sent to the other players as chat, as a celebration event
        // and as a new name tag in the "name\n- pack -" form.
        mapController.networkView.RPC("networkAT", RPCMode.Others, staticV.name+" joined the "+staticV.pack+" pack!");
        mapController.PSN.networkView.RPC("NetworkEvent", RPCMode.Others, 18);
        mapController.PSN.namePackSetup(staticV.name+"\n- "+staticV.pack+" -");
        mapController.PSN.networkView.RPC("namePackSetup", RPCMode.Others, staticV.name+"\n- "+staticV.pack+" -");
        mapController.PSN.celebrate ();

        optionsNetwork.save();
    }
    else
    Packs = "Error getting Packs, try again later.";
}

/// <summary>
/// Posts the current stats with the pack already held. On "done", it reloads the list and saves;
/// otherwise Packs gets the error text.
/// </summary>
public IEnumerator PostScoreUpdate()
    {
    WWWForm form = new WWWForm();
    form.AddField("name", staticV.name);
	form.AddField("dna", staticV.dna);
	form.AddField("pp", staticV.pp);
	form.AddField("pack", staticV.pack);
    form.AddField("uniqueID", SystemInfo.deviceUniqueIdentifier);
    form.AddField("deviceModel", SystemInfo.deviceModel);
    
		var www = new WWW(PostUrl, form);	
		yield return www;
    if (www.text == "done")
    {
        // The list reloads because PacksGUI set Packs to "Loading.." before this request, so
        // GetPacks passes its guard.
        StartCoroutine (GetPacks());
        optionsNetwork.save();
    }
    else
    Packs = "Error getting Packs, try again later.";
}
}
