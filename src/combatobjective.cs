using UnityEngine;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Starts inactive and is switched on by combatspecs at combat start; objectivego fires its alert,
/// events and quest changes at most once per instance.
/// </summary>
public class combatobjective : MonoBehaviour
{
    [HideInInspector]
    public bool bobjectivetriggered;
    public int ipcaction;
    public Transform tobjectivedirection;
    public objectiveevent[] objectiveevents = new objectiveevent[0];
    public string AlertToSend = string.Empty;
    public string[] QuestTitles = new string[1];
    public int[] QuestEntries = new int[0];
    public QuestState[] NewQuestStates = new QuestState[1];
    // Use this for initialization
    void Awake()
    {
        // Keeps the objective dormant until combatspecs.combatstart turns it on, so it cannot fire
        // outside its fight.
        gameObject.SetActive(false);
    }

    public void combatstart()
    { 
        print("objective firing combatstart");
        for (int i = 0; i < objectiveevents.Length; i++)
        {
            objectiveevents [i].gameObject.SetActive (true);
        }
    }

    public void objectivego()
    {
        // Guard so repeated triggers in the same fight do not resend alerts or re-apply quest
        // states.
        if(!bobjectivetriggered)
        {
            bobjectivetriggered = true;

            // An empty alert string means no alert is shown.
            if (AlertToSend != string.Empty)
            {
                DialogueManager.ShowAlert(AlertToSend, 1.5f);
            }

            for (int i = 0; i < objectiveevents.Length; i++)
            {
                objectiveevents[i].objectiveeventgo();
            }

            // Quest arrays line up by index. A quest with no matching state uses
            // NewQuestStates[0], so that array must hold at least one entry whenever QuestTitles
            // is not empty.
            for (int i = 0; i < QuestTitles.Length; i++)
            {
                QuestState qdefault;
                if (NewQuestStates.Length > i)
                {
                    qdefault = NewQuestStates[i];
                }
                else
                {
                    //if they dont define the quest state for this quest then we'll use the first state listed
                    qdefault = NewQuestStates[0];
                }

                //both branches of this test work for quests without entries. but the first will set only ONE entry
                //if you define one in the array along with the quest name and state.
                if (QuestEntries.Length > i && QuestEntries[i] != 0)
                {
                    QuestLog.SetQuestEntryState(QuestTitles[i], QuestEntries[i], qdefault);
                }
                else
                { 
                    QuestLog.SetQuestState(QuestTitles[i], qdefault);
                }

                // Sent once per quest so the tracker reflects each change.
                DialogueManager.SendUpdateTracker();

            }

        }
    }
}
