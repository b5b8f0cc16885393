/*
 * Drives one knack slot of a reply. setknack picks the real knack (the strong one when there is
 * impact) and the knack shown to the player, builds the tooltip, and re-selects the slot that
 * matches the current knack. Hovering previews the knack's influence changes through fireknack in
 * preview mode. Leaving restores the preview of the reply's selected knack, or clears the changes
 * if none is chosen. Clicking hands both knacks to the reply button.
 */
using UnityEngine;

public class knackbutton : MonoBehaviour {
	public UILabel knacklabelscript,knackinfoscript;
	public UIToggle thistoggle;
	public GameObject ocontrol;
	public convobutton currentconvobutton;
	public int iknackslot;
	private statemachinedialogue diagscript;
	private intrigueevents intriguescript;
	private knackdata thisknackscript, showknackscript;
	private string sknacktooltip;

	void Awake(){
		intriguescript=ocontrol.GetComponent<intrigueevents>();
		diagscript=ocontrol.GetComponent<statemachinedialogue>();
		thistoggle=gameObject.GetComponent<UIToggle>();
		// Lets the toggle be switched off, so the group can have no knack selected.
		thistoggle.optionCanBeNone=true;
	}

	void OnHover(bool bisOver){
		walkmaster.bisOvergui=bisOver;
		// Hovering also runs the preview, so entering and leaving swap which knack's effects are
		// displayed.
		knackpreview(bisOver);
	}

	void OnClick(){
		currentconvobutton.thisconvosknack(thisknackscript, iknackslot, showknackscript);
	}

	public void setknack(intriguetechnique newtech, int icurrentknack, GameObject oconvobutton, bool bimpact, bool bisimpactrevealed){

		//converts the data from the knacks on the memory to the buttons

		knackdata truevalueknack;

		//if the knack has an impact, set truevalueknack to the strong knack!
		if(bimpact){
			truevalueknack=newtech.strongknack;
		} else {
			truevalueknack=newtech.weakknack;
		}

		//decide what to show (true or false)
		knackdata showvalueknack;
		// Until impact is revealed, the weak knack is shown, so the preview shows the minimum
		// effect that the "(?)" line describes.
		if(bisimpactrevealed){
			showvalueknack=truevalueknack;
		} else {
			showvalueknack=newtech.weakknack;
		}

		//get the local values now
		knacklabelscript.text=newtech.sknackname;

		string ssubstitutetarget="Target: No target named on this reply! \n";

		string ssubstituteimpact=string.Empty;

		if(bisimpactrevealed){
			if(bimpact){
				ssubstituteimpact="[5656e3](+)[-]High Impact.\n";
			} else {
				ssubstituteimpact="[5656e3](-)[-]Low Impact.\n";
			}
		} else {
			ssubstituteimpact="[5656e3](?)[-]Impact unknown: Minimum effect is being displayed.\n";
		}

		//full tooltip string
		if(showvalueknack.sknacktargetinfo!=string.Empty){

		// The target text is substituted only when the reply names a second target; otherwise the
		// default no-target line stays.
		if(currentconvobutton.isecondtarget!=0){
				ssubstitutetarget=showvalueknack.sknacktargetinfo.Replace("$target",currentconvobutton.ssecondtarget);
		}
		
		} else {
				// A knack with no target info gets no target line at all.
				ssubstitutetarget=string.Empty;
		}


		// The knack texts already end in their own newlines (focus always, info only when not
		// empty), so they are simply joined; flavour comes last with no newline.
		sknacktooltip="[b]"+newtech.sknackname+"[/b] ("+newtech.sknacktag+", "+newtech.sknacktype+") \n"+ssubstituteimpact+newtech.screed+ssubstitutetarget+showvalueknack.sknackinfo+showvalueknack.sknackfocusinfo+showvalueknack.sknackflavour;

		// Runs after joining, so a $self placeholder in any part, including the knack texts, is
		// replaced.
		sknacktooltip=sknacktooltip.Replace("$self",currentconvobutton.sself);

		UIToggle buttontoggle=gameObject.GetComponent<UIToggle>();

		thisknackscript=truevalueknack;
		showknackscript=showvalueknack;
		// Re-selects and previews the slot matching the reply's current knack, so rebuilding the
		// buttons keeps the earlier choice visible.
		if(icurrentknack==iknackslot){
			buttontoggle.value=true;
			currentconvobutton.thisconvosknack(thisknackscript, iknackslot, showknackscript);
			knackpreview(true);
		}

	} //that's a lot of damn variables

	/// <summary>
	/// Preview order: update the reply text, then the bias, then fireknack, which reads the bias
	/// flag just set.
	/// </summary>
	public void knackpreview(bool bisoverthisone){
		if(bisoverthisone){
			currentconvobutton.knackmodpcreply(iknackslot);
			currentconvobutton.knackmodbias(iknackslot);
			intriguescript.fireknack(showknackscript, currentconvobutton.isecondtarget, true, currentconvobutton.bisimpactrevealed, currentconvobutton.bcurrentbias);
		} else if(currentconvobutton.currentknack){
				//changes local text of the button
				currentconvobutton.knackmodpcreply(currentconvobutton.icurrentknack);

				//change the knack button currently selected
				currentconvobutton.knackmodbias(currentconvobutton.icurrentknack);

				//what does this knack do, again?
				intriguescript.fireknack(currentconvobutton.showknack, currentconvobutton.isecondtarget, true, currentconvobutton.bisimpactrevealed, currentconvobutton.bcurrentbias);
		} else if(!bisoverthisone){
			// Reached only on leave with no knack chosen, so the text changes and bias go back to
			// their base state.
			currentconvobutton.erasetextmods();
			currentconvobutton.reverttobasebias();
		}
	}

	void OnTooltip(bool show){
				
		if(show){
			diagscript.mouseoverknack(sknacktooltip,currentconvobutton.gameObject);
			
		}else {
			diagscript.mouseoverknackclear();
		}
	}

} //class
