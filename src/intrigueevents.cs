using UnityEngine;

/// <summary>
/// Works out influence transfers from knacks and PC banes, previews them or applies them.
/// </summary>
public class intrigueevents : MonoBehaviour {

	private statemachinedialogue diagscript;
	/// <summary>
	/// These counters are shared between methods: knacktargets fills istateventscount and the
	/// others are reset at the end of fireknack.
	/// </summary>
	private int istateventscount=0,ialleventscount=0,ialleventsaggcount=0,inegloc=0,ineglocval=0;
	private int imaxtargets=2;

	void Start(){
		diagscript=gameObject.GetComponent<statemachinedialogue>();
	}

	void Update(){

	}

/// <summary>
/// Gathers raw (from, to, amount) events from the knack and the PC's banes, merges them per pair,
/// then previews or applies them through knackgo.
/// </summary>
public void fireknack(knackdata currentknack, int isecondtarget, bool bispreview, bool bisimpactrevealed, bool bimpact){
	dialoguevalues pcscript=walkmaster.oactivepc.GetComponent<dialoguevalues>();

	bool[] binfluenceunlocked=diagscript.binfluenceunlocked;

	// Every buffer holds at most 40 events; more would go out of range.
	int[,] idsplaintargets=new int[2,40];
	int[,] ialleventsrawarr=new int[4,40];
	int[,] ialleventsaggarr=new int[3,40];
	int imaxknackstats=currentknack.iknackstats.Length;
	int j=0;

	//get the events caused by the knack itself
	//loop through each set of checks for this knack
	for(j=0;j<imaxknackstats;j++){
		// knacktargets appends at istateventscount, so it has to start from zero for each stat.
		istateventscount=0;
		idsplaintargets=knacktargets(currentknack.iknackstats[j],isecondtarget,binfluenceunlocked);

		//split the results of knacktargets into an array of
		//direct relationships
		for(int i=0;i<istateventscount;i++){
			// Pairs whose slots are not both unlocked are dropped.
			if(binfluenceunlocked[idsplaintargets[0,i]] && binfluenceunlocked[idsplaintargets[1,i]]){
				ialleventsrawarr[0,ialleventscount]=idsplaintargets[0,i];
				ialleventsrawarr[1,ialleventscount]=idsplaintargets[1,i];
				int ibasebonusvalue=currentknack.iknackvalues[j];
				// Focus bonus grows as fewer pairs are hit: with imaxtargets 2, a single pair gets
				// value plus 1 times ifocusbonusvalue, two pairs get the base value only.
				int iplayerbanebonus=imaxtargets-istateventscount;
				
				ialleventsrawarr[2,ialleventscount]=ibasebonusvalue+(iplayerbanebonus*currentknack.ifocusbonusvalue[j]);
				ialleventscount++;
			}
		}
	}

	//do the same for PC banes!
	for(int n=0;n<pcscript.ibanecount;n++){
		intriguebane currentbane=pcscript.banescripts[n];

		// Every bane stat with a passing check adds events at its flat value and gets no focus
		// bonus.
		for(j=0;j<currentbane.ibanestats.Length;j++){
			//skip any stat whose check fails
			if(banecheck(currentbane,j)){

				istateventscount=0;
				idsplaintargets=knacktargets(currentbane.ibanestats[j],isecondtarget,binfluenceunlocked);
				
				for(int i=0;i<istateventscount;i++){
					if(binfluenceunlocked[idsplaintargets[0,i]] && binfluenceunlocked[idsplaintargets[1,i]]){
					
						ialleventsrawarr[0,ialleventscount]=idsplaintargets[0,i];
						ialleventsrawarr[1,ialleventscount]=idsplaintargets[1,i];

						//"checkfornegs" assumes that it's the same raw value in alleventsraw!
						//so if we're including banes in alleventsraw, we can't expect to raise the influence values
						//of the whole array
						ialleventsrawarr[2,ialleventscount]=currentbane.ibanesvalues[j];
						ialleventscount++;
						
					}
				}//inner for
					
				}//bane stat check
				
			}//bane stat


		}//bane check
	
		//organize raw events into an aggregate array
		for(j=0;j<ialleventscount;j++){
			
				//mark the events we find so we don't check them later
				if(ialleventsrawarr[3,j]!=1){
					// Row 3 marks raw events already merged; the array is new on each call, so it
					// starts at zero.
					ialleventsrawarr[3,j]=1;
					int k=0;
					
					ialleventsaggarr[0,ialleventsaggcount]=ialleventsrawarr[0,j];
					ialleventsaggarr[1,ialleventsaggcount]=ialleventsrawarr[1,j];
					ialleventsaggarr[2,ialleventsaggcount]=ialleventsrawarr[2,j];
					
					//loop through the rest of the array looking for aggregations
					for(k=0;k<ialleventscount;k++){
					
						// Same direction as the merged total (it may flip below) adds to it; the inner
						// loop also reaches j itself, which is marked already and is skipped.
						if(ialleventsaggarr[0,ialleventsaggcount]==ialleventsrawarr[0,k] && ialleventsaggarr[1,ialleventsaggcount]==ialleventsrawarr[1,k] && ialleventsrawarr[3,k]==0){
							ialleventsaggarr[2,ialleventsaggcount]=ialleventsaggarr[2,ialleventsaggcount]+(ialleventsrawarr[2,k]);
							ialleventsrawarr[3,k]=1;
						}
						
						// The reverse direction subtracts: 5 from 0 to 6 and 3 from 6 to 0 gives a
						// net 2 from 0 to 6.
						if(ialleventsaggarr[0,ialleventsaggcount]==ialleventsrawarr[1,k] && ialleventsaggarr[1,ialleventsaggcount]==ialleventsrawarr[0,k] && ialleventsrawarr[3,k]==0){
							ialleventsaggarr[2,ialleventsaggcount]=ialleventsaggarr[2,ialleventsaggcount]-(ialleventsrawarr[2,k]);
							
							//if the opposing relationship weight is higher than ours,
							//it indicates a negative relationship
							if(ialleventsaggarr[2,ialleventsaggcount]<=0){

								int itemppos=ialleventsaggarr[1,ialleventsaggcount];
								int itempneg=ialleventsaggarr[0,ialleventsaggcount];
								
								//flip values so we can show the more 'negative' one first in the list
								ialleventsaggarr[0,ialleventsaggcount]=itemppos;
								ialleventsaggarr[1,ialleventsaggcount]=itempneg;
								ialleventsaggarr[2,ialleventsaggcount]=-ialleventsaggarr[2,ialleventsaggcount];
								
							}
							ialleventsrawarr[3,k]=1;
						}
					}
					ialleventsaggcount++;
			}
		}
//if we're dealing with Creeds we need to mark the owner
intriguetechnique itechscript=currentknack.transform.parent.gameObject.GetComponent<intriguetechnique>();
		// A creed is flagged only on a real use, so previews never use up the one creed allowed.
		if(itechscript.bisacreed && !bispreview){
			pcscript.busedcreed=true;
		}

		//see if this was a rebuke we just used, so we can check for knackgo
		bool brebuke=false;
		if(bispreview==false){
			GameObject oconvoreplychecker=statemachinedialogue.onpc;
			convodeets convodeetsscript=oconvoreplychecker.GetComponent<convodeets>();
			diagscript.slasttag=currentknack.gameObject.transform.parent.gameObject.GetComponent<intriguetechnique>().sknacktag;
			// A rebuke is a knack whose tag appears in the current NPC's srebuketrigger text.
			if(itechscript.sknacktag!=string.Empty){
			if(convodeetsscript.srebuketrigger.Contains(itechscript.sknacktag)){
				brebuke=true;
			}
			}
		}

		knackgo(ialleventsaggarr, bispreview, brebuke, bisimpactrevealed, bimpact);

		// Reset so the next call starts with empty counts.
		istateventscount=0;
		ialleventscount=0;
		ialleventsaggcount=0;
	}

	//take all relationships affected by the knack
	//iterate through the amount changed
	public void knackgo(int[,] ialleventsagg, bool bispreview, bool brebuke, bool bisimpactrevealed, bool bimpact){

		int j=0;
		bool bcheckgo=false;
		// Each checkfornegs pass trims one over-budget transfer; the loop stops after 100 passes
		// even if trims are still needed.
		for(int i=0; bcheckgo==false && i<100; i++){
			bcheckgo=checkfornegs(ialleventsagg);
			if(bcheckgo){
				break;
			}
		}

		// Fields reset here before the apply loop.
		inegloc=0;
		ineglocval=0;
		j=0;

		if(bispreview){
			int[] lfinalchanges =new int[10];
			lfinalchanges=makepreviewarray(ialleventsagg);
			diagscript.previewintriguechoice(lfinalchanges, bisimpactrevealed, bimpact);
		} else {
			while(j<ialleventsaggcount){

				int iorigin=ialleventsagg[0,j];
				int itarget=ialleventsagg[1,j];
				Vector3 vector3origin=diagscript.influencenumberlabels[iorigin].gameObject.transform.localPosition;
				Vector3 vector3target=diagscript.influencenumberlabels[itarget].gameObject.transform.localPosition;
				int thisamount=ialleventsagg[2,j];

				diagscript.setguianime(vector3origin, vector3target, thisamount);

				// The giver loses and the receiver gains the same amount, so total influence stays
				// the same.
				diagscript.setintrvalues(iorigin,-thisamount);
				diagscript.setintrvalues(itarget,thisamount);
				
				j++;
			}

		diagscript.fireguianime(brebuke);
		}
	}

	/// <summary>
	/// Returns a copy of the ten influence numbers with the merged events applied; the live values
	/// are left as they are.
	/// </summary>
	public int[] makepreviewarray(int[,] ialleventsagg){
				//make a copy of our current array
		int imaxarray=ialleventsaggcount;
		int j=0;
		int[] ireturnarray = new int[10];
		System.Array.Copy(diagscript.iinfluencenumbers,ireturnarray,10);

				for(j=0;j<imaxarray;j++){
							//dial down the affected party...
							int iamount=ialleventsagg[2,j];
							ireturnarray[ialleventsagg[0,j]]=ireturnarray[ialleventsagg[0,j]]-iamount;
					
							//...and pump up the targetted party
							ireturnarray[ialleventsagg[1,j]]=ireturnarray[ialleventsagg[1,j]]+iamount;
				}

				return ireturnarray;

	}

/// <summary>
/// Applies events in order on a copy; at the first source that goes negative it cuts that event by
/// the deficit and returns false. Say source 3 minus 5 gives -2, so the amount becomes 3.
/// </summary>
public bool checkfornegs(int[,] ialleventsagg){

		bool bcheckgo=true;
		int j=0;

		int[] ireturnarray = new int[10];
		System.Array.Copy(diagscript.iinfluencenumbers,ireturnarray,10);

		for(j=0; j<ialleventsaggcount; j++){
			int iamount=ialleventsagg[2,j];
			//preview the influence results of the knack

			//dial down the affected party...
			ireturnarray[ialleventsagg[0,j]]=ireturnarray[ialleventsagg[0,j]]-iamount;

			//check to see if our character above has influence to spare
			if(ireturnarray[ialleventsagg[0,j]]<0){
				// Changes the caller's array in place, so later passes see the trimmed amount.
				ialleventsagg[2,j]=ialleventsagg[2,j]+ireturnarray[ialleventsagg[0,j]];
				bcheckgo=false;
				break;
			}

			//pump up the targetted party for the next itneration
			ireturnarray[ialleventsagg[1,j]]=ireturnarray[ialleventsagg[1,j]]+iamount;

		}	
		//ok to proceed
		return bcheckgo;
	}

	//this loops through possible interactions based on speaker and ishow argument
	//will return as many sets of events as there are in the targets int arrays
	//use the iste argument to count them, if needed
	public int[,] knacktargets(int istat, int isecondtarget, bool[] binfluenceunlocked){
		GameObject oconvoreplychecker=statemachinedialogue.onpc;
		convodeets convodeetsscript=oconvoreplychecker.GetComponent<convodeets>();
		int[,] idplaintargets=new int[2,40];
		// The speaking NPC position, 1 to 3, picks which pairs apply; any other value adds no
		// pairs.
		int ithisschpc=convodeetsscript.iintriguearraypos;

				//Pressure - the characters attempt to steer the conversation to the other subject
				if(istat==1){
					if(ithisschpc==1){
						if(binfluenceunlocked[6] && binfluenceunlocked[0]){
							//rs
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=0;
							istateventscount++;
						}
						if(binfluenceunlocked[7] && binfluenceunlocked[1]){
							//bj
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=1;
							istateventscount++;
						} 
					}


					if(ithisschpc==2){
						if(binfluenceunlocked[6] && binfluenceunlocked[2]){
							//rj
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=2;
							istateventscount++;
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[3]){
							//ws
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=3;
							istateventscount++;
						}
					}


					if(ithisschpc==3){					
						if(binfluenceunlocked[7] && binfluenceunlocked[4]){
							//bs
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=4;
							istateventscount++;
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[5]){
							//wj
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=5;
							istateventscount++;
						}
					}
				}

				//Tension - being skittish, the two characters bounce off each other.
				if(istat==3){
					if(ithisschpc==1){
						if(binfluenceunlocked[6] && binfluenceunlocked[0]){
							//rs
							idplaintargets[0,istateventscount]=0;
							idplaintargets[1,istateventscount]=6;
							istateventscount++; 
						}
						if(binfluenceunlocked[7] && binfluenceunlocked[1]){
							//bj
							idplaintargets[0,istateventscount]=1;
							idplaintargets[1,istateventscount]=7;
							istateventscount++; 
						}
					}
					
					
					if(ithisschpc==2){
						if(binfluenceunlocked[2] && binfluenceunlocked[6]){
							//rj
							idplaintargets[0,istateventscount]=2;
							idplaintargets[1,istateventscount]=6;
							istateventscount++; 
						}
						if(binfluenceunlocked[3] && binfluenceunlocked[8]){
							//ws
							idplaintargets[0,istateventscount]=3;
							idplaintargets[1,istateventscount]=8;
							istateventscount++; 
						}
					}
					
					
					if(ithisschpc==3){					
						if(binfluenceunlocked[7] && binfluenceunlocked[4]){
							//bs
							idplaintargets[0,istateventscount]=4;
							idplaintargets[1,istateventscount]=7; 
							istateventscount++; 
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[5]){
							//wj
							idplaintargets[0,istateventscount]=5;
							idplaintargets[1,istateventscount]=8; 
							istateventscount++; 
						}
					}
				}

				//Anxiety - the speaking character is creating tension on both sides of a pair
				if(istat==5){
					if(ithisschpc==1){
						if(binfluenceunlocked[6] && binfluenceunlocked[2]){
							//rj
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=2;
							istateventscount++;
						}
						if(binfluenceunlocked[7] && binfluenceunlocked[4]){
							//bs
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=4;
							istateventscount++;
						} 
					}
					
					
					if(ithisschpc==2){
						if(binfluenceunlocked[6] && binfluenceunlocked[0]){
							//rs
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=0;
							istateventscount++;
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[5]){
							//wj
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=5;
							istateventscount++;
						}
					}
					
					
					if(ithisschpc==3){					
						if(binfluenceunlocked[7] && binfluenceunlocked[1]){
							//bj
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=1;
							istateventscount++;
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[3]){
							//ws
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=3;
							istateventscount++;
						}
					}
				}

				//Apprehension - the other two characters are creating tension
				if(istat==7){
					if(ithisschpc==1){
						if(binfluenceunlocked[2] && binfluenceunlocked[6]){
							//rj
							idplaintargets[0,istateventscount]=2;
							idplaintargets[1,istateventscount]=6;
							istateventscount++; 
						}
						if(binfluenceunlocked[7] && binfluenceunlocked[4]){
							//bs
							idplaintargets[0,istateventscount]=4;
							idplaintargets[1,istateventscount]=7; 
							istateventscount++;
						}
					}
					
					if(ithisschpc==2){
						if(binfluenceunlocked[6] && binfluenceunlocked[0]){
							//rs
							idplaintargets[0,istateventscount]=0;
							idplaintargets[1,istateventscount]=6; 
							istateventscount++;
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[5]){
							//wj
							idplaintargets[0,istateventscount]=5;
							idplaintargets[1,istateventscount]=8; 
							istateventscount++;
						}
					}
					
					
					if(ithisschpc==3){
						if(binfluenceunlocked[7] && binfluenceunlocked[1]){
							//bj
							idplaintargets[0,istateventscount]=1;
							idplaintargets[1,istateventscount]=7; 
							istateventscount++;
						}
						if(binfluenceunlocked[8] && binfluenceunlocked[3]){
							//ws
							idplaintargets[0,istateventscount]=3;
							idplaintargets[1,istateventscount]=8; 
							istateventscount++;
						}
					}

				}

				//and down below, the secondary targetting

				//Skepticism - Target One is creating pressure on Target 2
				if(istat==2){
					if(ithisschpc==1){
						if(isecondtarget==2){
							//rs
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=0;
							istateventscount++;
						}
						if(isecondtarget==3){
							//bj
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=1;
							istateventscount++;
						} 
					}

					if(ithisschpc==2){
						if(isecondtarget==1){
							//rj
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=2;
							istateventscount++;
						}
						if(isecondtarget==3){
							//ws
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=3;
							istateventscount++;
						}
					}

					if(ithisschpc==3){
						if(isecondtarget==1){						
							//bs
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=4;
							istateventscount++;
						}
						if(isecondtarget==2){
							//wj
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=5;
							istateventscount++;
						}
					}
				}

				//Questioning - Target Two is creating pressure on Target 1
				if(istat==4){
					if(ithisschpc==1){
						if(isecondtarget==2){
							//rs
							idplaintargets[0,istateventscount]=0;
							idplaintargets[1,istateventscount]=6;
							istateventscount++;
						}
						if(isecondtarget==3){
							//bj
							idplaintargets[0,istateventscount]=1;
							idplaintargets[1,istateventscount]=7;
							istateventscount++;
						} 
					}
					
					if(ithisschpc==2){
						if(isecondtarget==1){
							//rj
							idplaintargets[0,istateventscount]=2;
							idplaintargets[1,istateventscount]=6;
							istateventscount++;
						}
						if(isecondtarget==3){
							//ws
							idplaintargets[0,istateventscount]=3;
							idplaintargets[1,istateventscount]=8;
							istateventscount++;
						}
					}
					
					if(ithisschpc==3){
						if(isecondtarget==1){						
							//bs
							idplaintargets[0,istateventscount]=4;
							idplaintargets[1,istateventscount]=7;
							istateventscount++;
						}
						if(isecondtarget==2){
							//wj
							idplaintargets[0,istateventscount]=5;
							idplaintargets[1,istateventscount]=8;
							istateventscount++;
						}
					}
				}

				//Tacit Approval - Target One and Target Two speak of a future event with the speaker
				if(istat==6){
					if(ithisschpc==1){
						if(isecondtarget==2){
							//rj
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=2;
							istateventscount++;
						}
						if(isecondtarget==3){
							//bs
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=4;
							istateventscount++;
						} 
					}
					
					if(ithisschpc==2){
						if(isecondtarget==1){
							//rs
							idplaintargets[0,istateventscount]=6;
							idplaintargets[1,istateventscount]=0;
							istateventscount++;
						}
						if(isecondtarget==3){
							//wj
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=5;
							istateventscount++;
						}
					}
					
					if(ithisschpc==3){
						if(isecondtarget==1){						
							//bj
							idplaintargets[0,istateventscount]=7;
							idplaintargets[1,istateventscount]=1;
							istateventscount++;
						}
						if(isecondtarget==2){
							//ws
							idplaintargets[0,istateventscount]=8;
							idplaintargets[1,istateventscount]=3;
							istateventscount++;
						}
					}
				}

				//Safety - Target One and Target Two are fearful of speaking with the speaker
				if(istat==8){
					if(ithisschpc==1){
						if(isecondtarget==2){
							//rj
							idplaintargets[0,istateventscount]=2;
							idplaintargets[1,istateventscount]=6;
							istateventscount++;
						}
						if(isecondtarget==3){
							//bs
							idplaintargets[0,istateventscount]=4;
							idplaintargets[1,istateventscount]=7;
							istateventscount++;
						} 
					}
					
					if(ithisschpc==2){
						if(isecondtarget==1){
							//rs
							idplaintargets[0,istateventscount]=0;
							idplaintargets[1,istateventscount]=6;
							istateventscount++;
						}
						if(isecondtarget==3){
							//wj
							idplaintargets[0,istateventscount]=5;
							idplaintargets[1,istateventscount]=8;
							istateventscount++;
						}
					}
					
					if(ithisschpc==3){
						if(isecondtarget==1){						
							//bj
							idplaintargets[0,istateventscount]=1;
							idplaintargets[1,istateventscount]=7;
							istateventscount++;
						}
						if(isecondtarget==2){
							//ws
							idplaintargets[0,istateventscount]=3;
							idplaintargets[1,istateventscount]=8;
							istateventscount++;
						}
					}
				}

		return idplaintargets;
	}

private int pressure(int iarrayindex){
	return 0;
}
	
private int totalpressure(int iarrayindex){
	return 0;
}
	
private int tension(int iarrayindex){
	return 0;
}
	
private int totaltension(int iarrayindex){
	return 0;
}

private int highpressure(){
	GameObject ipccontrol=statemachinedialogue.onpc;
	return 0;
}

private int lowpressure(){
	GameObject ipccontrol=statemachinedialogue.onpc;
	return 0;
}
	
private int hightension(){
	return 0;
}
	
private int lowtension(){
	return 0;
}
	
private int highotherpresure(int isecondtarget){
	return 0;
}
	
private int lowotherpresure(int isecondtarget){
	return 0;
}

/// <summary>
/// Any check equal to 1 fails the knack; 0 and other values pass.
/// </summary>
private bool knackcheck(knackdata currentknack, int isecondtarget){
	//check to see if the current knack has any opOperators
	bool bppass=true;
	int j=0;
	
	for( j=0; j<currentknack.iknackchecks.Length; j++){
		int ithischeck=currentknack.iknackchecks[j];
		if(ithischeck==0){
		
		}
		
		if(ithischeck==1){
			bppass=false;
		}
		
	}

	return bppass;
	
}

/// <summary>
/// Check 1 passes only while the bane's owner is the current NPC, check 2 only while it is not;
/// other values always pass.
/// </summary>
private bool banecheck(intriguebane banetocheck, int ibanestatindex){
	//check to see if the current knack has any opOperators
	bool bppass=true;
	
	int ithischeck=banetocheck.ibaneschecks[ibanestatindex];
	if(ithischeck==1){
		GameObject oconvoreplychecker=statemachinedialogue.onpc;
		convodeets convodeetsscript=oconvoreplychecker.GetComponent<convodeets>();
		if(statemachinedialogue.onpc!=banetocheck.obaneowner){
			bppass=false;
		}
	}
	
	if(ithischeck==2){
		GameObject oconvoreplychecker=statemachinedialogue.onpc;
		convodeets convodeetsscript=oconvoreplychecker.GetComponent<convodeets>();
		if(statemachinedialogue.onpc==banetocheck.obaneowner){
			bppass=false;
		}
	}
	return bppass;
	
}

} //class
