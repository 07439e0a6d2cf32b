/*
 * Keeps each room's object state across scene changes by writing it into the key-value store M
 * when leaving a scene and reading it back after arriving. FixedUpdate drives the switch: a
 * mismatch between M.goScene and the active scene, or a positive M.load counter, starts GoToScene,
 * which saves the outgoing room and loads the new one. It then raises needUpdate so that
 * LoadRoomData runs once the target scene is active. Save and load build the same key prefixes and
 * must stay in step key by key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SceneChanger : MonoBehaviour
{
	/// <summary>
	/// Static so it survives the scene load; set while a switch or reload is pending, cleared after
	/// LoadRoomData has run in the target scene.
	/// </summary>
	public static bool needUpdate = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Nothing runs until M reports it is initialized, so no room is saved or loaded before
        // then.
        if(M.initialized == false) return;


        if(needUpdate == true )
        {   if(M.goScene == SceneManager.GetActiveScene().name)
            {
                LoadRoomData();
                needUpdate = false;
            }
        }


        // Scene loads take effect on a later frame, so this branch can be entered on more than one
        // fixed step while the active scene name still differs.
        if(M.goScene != SceneManager.GetActiveScene().name || M.load > 0)
        {
            if(M.load <= 0)
            {
                GoToScene(M.goScene);
            }

            // A load count of 4 or more reloads the target scene outright. For example, load 5 in
            // the current scene reloads it and drops to 4, reloads again and drops to 3, then only
            // counts down to 0.
            if(M.load >= 4)
            {
                M.self.fader.color = new Color(0, 0, 0, 1);
                SceneManager.LoadScene(M.goScene);
                Debug.Log("load room...");
            }
            // Re-armed on every step of a switch or countdown, so LoadRoomData runs again on the
            // next step while M.load stays positive.
            needUpdate = true;
        }

        if(M.load > 0)
        {
            if(M.goScene == SceneManager.GetActiveScene().name)
            {
                M.load--;
            }
        }
    }



    /// <summary>
    /// Writes the state of every SaveMe object found in the current scene into M, one key per
    /// property, under the prefix built below.
    /// </summary>
    public static void SaveRoomData()
    {
        // FindObjectsOfType only returns active objects, so inactive ones are neither saved nor
        // restored.
        SaveMe[] allSaves = GameObject.FindObjectsOfType<SaveMe>();

        foreach(SaveMe found in allSaves)
        {
            Transform trans = found.gameObject.GetComponent<Transform>();
            Hotspot hs = found.gameObject.GetComponent<Hotspot>();
            Actor act = found.gameObject.GetComponent<Actor>();
            AffectArea aff = found.gameObject.GetComponent<AffectArea>();
            PolyNav.PolyNavAgent nav = found.gameObject.GetComponent<PolyNav.PolyNavAgent>();
            SpriteRenderer spr = found.gameObject.GetComponent<SpriteRenderer>();
            ParticleSystem parti = found.gameObject.GetComponent<ParticleSystem>();

            bool globalActor = false;
            string curScene = SceneManager.GetActiveScene().name;

            if(act != null && act.globalActor == true) globalActor = true;

            if(hs != null && hs.isGlobal == true) globalActor = true;

            // The scene name in the key keeps same-named objects in different rooms apart. Object
            // "Door" in scene "Hall" gives "Door_Hall_", and its flag key is "Door_Hall__saved".
            // Global actors and hotspots drop the scene so they share one entry everywhere.
            string prefix = trans.name + "_" + curScene + "_";
            if(globalActor == true) prefix = trans.name + "_";


            // A global actor standing in another room keeps its position and walking state from
            // that room instead of taking this scene's copy.
            bool isInSmScene = true;
            if(act != null && act.globalActor == true)
            {
                if(act.currentRoom != SceneManager.GetActiveScene().name)
                {
                    isInSmScene = false;
                }
            }

            // Marks the entry as present; LoadRoomData skips any object without it.
            M.SetBool(prefix + "_saved", true);
            if(found.noTransformSave == false)
                if(isInSmScene == true)
                    M.SetV3(prefix + "pos", trans.localPosition);
            // The hotspot's codeName is part of these keys, so renaming it orphans the saved
            // values.
            if(hs != null) M.SetBool(prefix + hs.codeName + "hs_enabled", hs.isEnabled);
            if(hs != null) M.SetString(prefix + hs.codeName + "hs_name", hs.englDesc);
            if(spr != null) M.SetBool(prefix + "spr_enabled", spr.enabled);

            if(aff != null) M.SetBool(prefix + "aff_enabled", aff.isEnabled);

            if(parti != null) M.SetBool(prefix + "part_enabled", parti.isPlaying);

            if(act != null) M.SetFloat(prefix + "act_spritealpha", act.spriteAlpha);

            if(act != null) M.SetString(prefix + "act_room", act.currentRoom);

            if(act != null) M.SetString(prefix + "act_forceani", act.forceAni);
            if(act != null) M.SetFloat(prefix + "act_ai", act.ai);
            if(act != null) M.SetString(prefix + "act_animname", act.Anims.currentSprite.animName);
            if(act != null) M.SetFloat(prefix + "act_aspeed", act.Anims.currentSprite.aniSpeed);
            if(act != null) M.SetFloat(prefix + "act_frame", act.Anims.currentSprite.currentFrame);
            // Enum directions and integers are stored as floats and cast back on load.
            if(act != null) M.SetFloat(prefix + "act_dir", (int)act.Anims.curDir);
            if(act != null) M.SetFloat(prefix + "force_dir", (int)act.forceDir);

            if(act != null) M.SetString(prefix + "act_stoppedani", act.stoppedAni);
            if(act != null) M.SetString(prefix + "act_walkingani", act.walkingAni);
            if(act != null) M.SetString(prefix + "act_talkingani", act.talkingAni);
            if(act != null) M.SetString(prefix + "act_idle1", act.idleAni1);
            if(act != null) M.SetString(prefix + "act_idle2", act.idleAni2);
            if(act != null && act.shadowSprite != null) M.SetBool(prefix + "act_shadow", act.shadowSprite.enabled);

            // Inventory is only kept for global objects with an Actor: a count under "invcount"
            // and items under "inv_0", "inv_1" and so on.
            if(globalActor == true && act != null)
            {
                M.SetFloat(prefix + "invcount", act.inventory.Count);
                int i = 0;

                foreach(string inv in act.inventory)
                {
                    M.SetString(prefix + "inv_" + i, inv);

                    i++;
                }
            }



            if(isInSmScene == true)
                if(act != null && nav != null) M.SetBool(prefix + "act_walking", act.isWalking);
            if(isInSmScene == true)
                if(act != null && nav != null) M.SetString(prefix + "act_walking_room", curScene);
            if(isInSmScene == true)
                if(act != null && nav != null) M.SetV3(prefix + "act_dest", nav.primeGoal);
        }
    }

    /// <summary>
    /// Restores what SaveRoomData wrote for each SaveMe object in the now active scene, using the
    /// same prefixes.
    /// </summary>
    public static void LoadRoomData()
    {
        SaveMe[] allSaves = GameObject.FindObjectsOfType<SaveMe>();

        foreach(SaveMe found in allSaves)
        {
            Transform trans = found.gameObject.GetComponent<Transform>();
            Hotspot hs = found.gameObject.GetComponent<Hotspot>();
            Actor act = found.gameObject.GetComponent<Actor>();
            AffectArea aff = found.gameObject.GetComponent<AffectArea>();
            PolyNav.PolyNavAgent nav = found.gameObject.GetComponent<PolyNav.PolyNavAgent>();
            SpriteRenderer spr = found.gameObject.GetComponent<SpriteRenderer>();
            ParticleSystem parti = found.gameObject.GetComponent<ParticleSystem>();


            bool globalActor = false;
            string curScene = SceneManager.GetActiveScene().name;

            if(act != null && act.globalActor == true) globalActor = true;

            if(hs != null && hs.isGlobal == true) globalActor = true;

            string prefix = trans.name + "_" + curScene + "_";
            if(globalActor == true) prefix = trans.name + "_";

            

            if(M.GetBool(prefix + "_saved") == false)
            {
                continue;
            }

            // The room is restored first because the same-scene check below depends on it.
            if(act != null) act.currentRoom = M.GetString(prefix + "act_room");

            bool isInSmScene = true;
            if(act != null && act.globalActor == true)
            {
                if(act.currentRoom != SceneManager.GetActiveScene().name)
                {
                    isInSmScene = false;
                }
            }

            if(found.noTransformSave == false)
                if(isInSmScene == true)
                    trans.localPosition = M.GetV3(prefix + "pos");
            if(hs != null) hs.isEnabled = M.GetBool(prefix + hs.codeName + "hs_enabled");
            if(hs != null) hs.descName = M.GetString(prefix + hs.codeName + "hs_name");
            // The one saved name feeds both the display name and the English description.
            if(hs != null) hs.englDesc = M.GetString(prefix + hs.codeName + "hs_name");

            if(aff != null) aff.isEnabled = M.GetBool(prefix + "aff_enabled");

            if(parti != null)
                if(M.GetBool(prefix + "part_enabled") == true) parti.Play(); else parti.Stop();


            if(spr != null) spr.enabled = M.GetBool(prefix + "spr_enabled");

            if(act != null)
                if(M.KeyExists(prefix + "act_spritealpha")) act.spriteAlpha = M.GetFloat(prefix + "act_spritealpha");

            if(act != null) act.forceAni = M.GetString(prefix + "act_forceani");
            if(act != null)
            {
                if(act.Anims.currentSprite != null)
                {
                    // Clears the running animation timer before the saved animation, speed and
                    // frame are applied.
                    act.Anims.currentSprite.isaniTimer = 0;
                }
            }
            if(act != null) act.ai = (int)M.GetFloat(prefix + "act_ai");
            if(act != null) Actor.SetAnimation(act.transform, M.GetString(prefix + "act_animname"));
            if(act != null) act.Anims.currentSprite.aniSpeed = (int)M.GetFloat(prefix + "act_aspeed");
            if(act != null) act.Anims.currentSprite.currentFrame = (int)M.GetFloat(prefix + "act_frame");
            if(act != null) act.Anims.curDir = (Dirs)(int)M.GetFloat(prefix + "act_dir");
            if(act != null) act.forceDir = (Dirs)(int)M.GetFloat(prefix + "force_dir");

            if(act != null) act.stoppedAni = M.GetString(prefix + "act_stoppedani");
            if(act != null) act.walkingAni = M.GetString(prefix + "act_walkingani");
            if(act != null) act.talkingAni = M.GetString(prefix + "act_talkingani");
            if(act != null) act.idleAni1 = M.GetString(prefix + "act_idle1");
            if(act != null) act.idleAni2 = M.GetString(prefix + "act_idle2");
            if(act != null && act.shadowSprite != null) act.shadowSprite.enabled = M.GetBool(prefix + "act_shadow");

            if(globalActor == true && act != null)
            {
                // Clears the list before refilling it, so loading twice does not duplicate items.
                // A missing count reads back as whatever GetFloat returns, and the loop then adds
                // that many entries.
                act.inventory.Clear();

                int invCount = (int)M.GetFloat(prefix + "invcount");

                for(int i = 0; i < invCount; i++)
                {
                    act.inventory.Add(M.GetString(prefix + "inv_" + i));
                }
            }


            if(isInSmScene == true)
                if(act != null && nav != null) act.isWalking = M.GetBool(prefix + "act_walking");
            // The walk only resumes if it was saved in this same scene, sending the actor on to
            // its stored destination.
            if(isInSmScene == true)
                if(act != null && nav != null && act.isWalking == true
                    && curScene == M.GetString(prefix + "act_walking_room"))
                    Actor.WalkTo(act.transform, M.GetV3(prefix + "act_dest"));

            // An actor saved as not walking is stopped explicitly so it does not keep a path from
            // the fresh scene.
            if(isInSmScene == true)
                if (act != null && nav != null && act.isWalking == false) Actor.WalkStop(act.transform);
        }
    }

    /// <summary>
    /// Saving happens before LoadScene so the outgoing room's objects are still found; pass
    /// saveroom false to leave them unsaved.
    /// </summary>
    private void GoToScene(string sceneName, bool saveroom = true)
    {
        if(saveroom == true) SaveRoomData();
        M.goScene = sceneName;

        SceneManager.LoadScene(sceneName);

        // Resets the room timer and blacks out the fader so the new room starts hidden and its
        // timer starts at zero.
        Sequences.roomtimer = 0;

        M.self.fader.color = new Color(0, 0, 0, 1);
    }
}
