/*
 * Declares shared enumerations for access checks, AI and PC actions, combat buttons and phases,
 * grid cell kinds, movement, targeting, effects and visibility shapes. Apart from the aliases
 * that name an existing member (Power = Attack, None = Any, Null = Nil, ...), none set explicit
 * values, so each member's number is its position from 0, a default field holds the first member,
 * and inserting a member renumbers all later ones.
 */
using UnityEngine;


public enum AccessCheckTypes{
	Move,
	ForcedMove,
	AiAttack,
	AiSearch,
	ForcedFlee,
	None
}

public enum AiActionTypes{
	MoveAttack,
	MoveMove,
	Search
}

public enum BeaconType{
	Static,
	Dynamic
}

/// <summary>
/// None is last (12), so default(Buttontypes) is Attack, not None.
/// </summary>
public enum Buttontypes{
	Attack,
	Booster,
	Phaseover,
	Extramove,
	AttackFirst,
	MoveFirst,
	AttackOver,
	MoveOver,
	TurnOver,
	MoveInstead,
	AttackInstead,
	BonusMove,
	None,
	Power = Attack
}

public enum ClauseTypes{
	Any,
	AddBane,
	RemoveBane,
	AddBoon,
	RemoveBoon,
	CheckBane,
	CheckBoon,
	AttackAnimation,
	AttackParticle,
	ForcedMovement,
	None = Any,
	All = Any,
	Nill = Any
}

public enum CombatOutcomes{
	Placeholder

}


/// <summary>
/// None is 0, so an unset phase reads None rather than Begin.
/// </summary>
public enum Combatphase {
	None,
	Any,
	Begin,
	Initiative,
	Newturn,
	ChooseMovement,
	Movementgo,
	ChooseAttack,
	Attackgo,
	MoveAfterAttack,
	Turnover,
	Zone
			
		}
		
public enum DefenceTypes{
	Melee,
	Ranged,
	MeleeDefence = Melee
}

public enum FoeTypes{
	Melee,
	Ranged,
	Boss,
	Enemy
}

/// <summary>
/// Numbers come from position, for example Wall is 8 and Door is 16.
/// </summary>
public enum Gridtypes{
	Open,
	Threatened,
	Threatenedbutlast,
	FoeOccupied,
	AllyOccupied,
	Actor,
	ActorThreatened,
	Chasm,
	Wall,
	Fence,
	Zone,
	
	Barrier,
	Hazard,
	
	Cleared,
	Toohigh,
	Toolow,
	Door,
	Impassable,
	FMFoeOccupied,
	FMallyOccupied,
	FMDestinationOpen,
	FMDestinationcurrentlyallyoccupied,
	FMDestinationcurrentlyfoeoccupied,
	
	Dropone,
	DropTwo,
	DropThree,
	RiseOne,
	RiseTwo,
	RiseThree,
	Nil,
	
	FMDestinationThreatened,
	FenceEdge,
	
	FenceDropone,
	FenceDroptwo,
	FenceDropThree,
	FenceRiseOne,
	FenceRiseTwo,
	FenceRiseThree,
	
	
	LadderUp,
	LadderDown,
	ClimbWallUp,
	ClimbWallDown,
	Trap,
	Trapsprung,
	
	FenceChasm,
	FenceChasmFence,
	ChasmFence,
	FenceClimbWallUp,
	FenceClimbWallDown,
	
	OpenZoneFoe,
	Objective,
    OpenZonePC,

    IronDoor,
    StoneDoor,

    IronBarrier,
    StoneBarrier,
    Null = Nil
	
			
	}
	
public enum Movetypes{
	Run,
	Skip,
	Jump,
	Standard = Run,
	Null = 3
}
			
public enum PcActionTypes {
	Move,
	Attack,
	Bonusmove,
	None
}

/// <summary>
/// Setup is 0, so walkmaster.pstate reads Setup until combatstart sets Combat.
/// </summary>
public enum Playstate {
	
	Setup,
	WalkTalk,
	Combat,
	Aventure,
	Intrigue
}

public enum SFXTargetTypes {
	None,
	PrimaryTarget,
	SecondaryTarget,
	BoonBuddy,
	BaneVic,
	FMPush
}


public enum TargetTypes{
	Nil,
	AlliesOnly,
	FoesOnly,
	Primarytarget,
	AttackerinAOE,
	AttackerOutsideAOE,
	Onlyattacker,
	NotPrimary,
	None = Nil,
	EveryOne = 8
	
}


public enum VisibilityType
{
	Circle,
	Diamond,
	Square
}
