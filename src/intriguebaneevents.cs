using UnityEngine;

public class intriguebaneevents : MonoBehaviour {

/// <summary>
/// Adds a bane to the PC's list, upgrading a held bane it powers up and dropping ones it replaces;
/// a null bane does nothing. The count stops at five, the slots' limit.
/// </summary>
public void sufferbane(intriguebane banescript, dialoguevalues pcscript){
	if(banescript){
		if(pcscript.ibanecount!=0){
			intriguebane[] replacebanescheck=new intriguebane[6];
			intriguebane[] powerupbanescheck=new intriguebane[6];
			intriguebane[] upgradedbanescheck=new intriguebane[6];

			replacebanescheck=banescript.replacebanes;
			powerupbanescheck=banescript.powerupbanes;
			upgradedbanescheck=banescript.upgradedbanes;

			int imaxbanes=5;
			int i=0;
			int j=0;
			int k=0;

			// Only the first five slots are scanned, matching addbane's limit of five.
			for(i=0;i<imaxbanes;i++){

				//if this bane is already present, upgrade the existing bane
				for(j=0;j<6;j++){
					// A match swaps in the upgraded bane, so the upgrade is what gets added below.
					if(pcscript.banescripts[i] && pcscript.banescripts[i]==powerupbanescheck[j]){
						banescript=upgradedbanescheck[j];
						break;
					}
				}

				//clear out any banes present that are replaced by this bane
				for(k=0;k<6;k++){
						if(pcscript.banescripts[i] && pcscript.banescripts[i]==replacebanescheck[k]){
							// removebane shifts later banes down one slot, so slot i now holds the
							// next bane, which is checked next, and the count drops by one.
							removebane (i, pcscript);
							pcscript.ibanecount=pcscript.ibanecount-1;
							i--;
							break;
						} 
				}

			}
		}

		//add ourselves to the end of the bane list
		addbane (banescript, pcscript.ibanecount, pcscript);
		pcscript.ibanecount=Mathf.Min(pcscript.ibanecount+1, 5);
	}
}

/// <summary>
/// Writes only when the slot is under 5; a null bane clears the slot.
/// </summary>
public void addbane(intriguebane banetoset, int islottoset, dialoguevalues pcscript){
if(banetoset && islottoset<5){
	pcscript.banescripts[islottoset]=banetoset;
	} else if(islottoset<5) {
	pcscript.banescripts[islottoset]=null;
	}
}

/// <summary>
/// Shifts each following bane down one slot until the first empty one, overwriting the cleared
/// slot, and empties the last slot that moved.
/// </summary>
public void removebane(int islottoclear, dialoguevalues pcscript){
if(pcscript.banescripts[islottoclear]){
	int islotckecked=islottoclear;
		while(islottoclear<5){
			islotckecked++;
			intriguebane nextbanescript=islotckecked<5 ? pcscript.banescripts[islotckecked] : null;
			if(nextbanescript){
				addbane(nextbanescript, islottoclear, pcscript);
				islottoclear=islotckecked;
			} else {
				addbane(null, islottoclear, pcscript);
				break;
			}
		}
	}
}

} //class
