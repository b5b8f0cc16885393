#region Master Server

/// <summary>
/// Options for optimized turnbased matchmaking.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>
    /// Default matchmaking: Clients successively fill the same room until it's full.
    /// </summary>
    FillRoom = 0, 
    
    /// <summary>
    /// SerialMatching and RandomMatching carry explicit byte values 1 and 2, so reordering these
    /// lines would not change what they convert to.
    /// </summary>
    SerialMatching = 1, 
    
    RandomMatching = 2
}


/// <summary>
/// Authentication type used when a Custom Authentication service was setup.
/// </summary>
public enum CustomAuthenticationType : byte {
    
    /// <summary>
    /// Authenticates users by forwarding parameters to the Custom Authentication service.
    /// </summary>
    Custom = 0, 
    
    /// <summary>
    /// Authenticates users by their Steam Account. Set auth values accordingly!
    /// </summary>
    Steam = 1, 
    
    /// <summary>
    /// Authenticates users by their Facebook Account. Set auth values accordingly!
    /// </summary>
    Facebook = 2, 
    
    /// <summary>
    /// Disables custom authentication.
    /// </summary>
    None = byte.MaxValue
}

/// <summary>
/// Options for optimized cloud service regions that the client can connect to.
/// </summary>
public enum CloudServerRegion
{
    /// <summary>European cloud servers from Photon Cloud.</summary>
    EU = 0, 
    
    /// <summary>US cloud servers from Photon Cloud.</summary>
    US = 1, 
    
    /// <summary>Asian cloud servers from Photon Cloud.</summary>
    Asia = 2, 
    
    /// <summary>Japanese cloud servers from Photon Cloud.</summary>
    Japan = 3
}
#endregion

#region Photon Peer

/// <summary>
/// Enumerates the state a PhotonPeer can be in.
/// </summary>
public enum ConnectionState
{
    /// <summary>Not connected to a server.</summary>
    Disconnected = 0, 
    
    /// <summary>Currently connecting.</summary>
    Connecting = 1, 
    
    /// <summary>Connected to the server.</summary>
    Connected = 2, 
    
    /// <summary>Gracefully disconnecting from current server. State moves to Disconnected soon.</summary>
    Disconnecting = 3, 
    
    /// <summary>
    /// Numbered explicitly as 4, continuing the sequence after Disconnecting.
    /// </summary>
    InitializingApplication = 4
}


/// <summary>
/// Enumeration of causes for connection failures. 
/// </summary>
public enum DisconnectCause
{
    /// <summary>
    /// Codes are explicit and not in order: SecurityExceptionOnConnect (1022) follows 1023, and
    /// DisconnectByServerLogic (1043) comes before DisconnectByServerUserLimit (1042). Compare
    /// members by name, not by position.
    /// </summary>
    ExceptionOnConnect = 1023, 
    
    /// <summary>This client failed to establish a connection due to a security related issue.</summary>
    SecurityExceptionOnConnect = 1022, 
    
	/// <summary>Disconnect by the client due to a timeout.</summary>
    [System.Obsolete("Replaced by clearer: DisconnectByClientTimeout")]
    TimeoutDisconnect = 1040, 
    
    /// <summary>Disconnect (by client) due to a timeout.</summary>
    DisconnectByClientTimeout = 1040, 
    
    /// <summary>Receive failed.</summary>
    InternalReceiveException = 1039, 
    
    /// <summary>
    /// Shares 1041 with DisconnectByServerTimeout, just as TimeoutDisconnect shares 1040 with
    /// DisconnectByClientTimeout. Equal values compare equal, so a switch cannot have separate
    /// cases for both names of a pair, and ToString on either value may return either name.
    /// </summary>
    [System.Obsolete("Replaced by clearer: DisconnectByServerTimeout")]
    DisconnectByServer = 1041, 
    
    /// <summary>Server actively disconnected this client/peer due to a timeout.</summary>
    DisconnectByServerTimeout = 1041, 
    
    /// <summary>Server actively disconnected this client/peer.</summary>
    DisconnectByServerLogic = 1043, 
    
    /// <summary>Server actively disconnected this client due to too many simultaneously used connections.</summary>
    DisconnectByServerUserLimit = 1042, 
    
    /// <summary>
    /// Casting a number missing from this list, such as 1024, still gives a DisconnectCause value;
    /// Enum.IsDefined tells listed codes apart from unlisted ones.
    /// </summary>
    Exception = 1026, 
    
    /// <summary>Client tried to connect to a region that's not available.</summary>
    InvalidRegion = 32756, 
    
    /// <summary>Client tried to connect but the CCU limit of the server is exhausted.</summary>
    MaxCcuReached = 32757
}


/// <summary>
/// Describes the Photon Client's State (a finite state machine).
/// </summary>
public enum PeerState
{
    /// <summary>
    /// No explicit values, so members count from 0 in order: Uninitialized is 0 and the default,
    /// Joined is 11 and ConnectedToMaster is 19. Inserting a member renumbers everything after it.
    /// </summary>
    Uninitialized, 
    PeerCreated, 
    Connecting, 
    Connected, 
    Queued, 
    Authenticated, 
    JoinedLobby, 
    DisconnectingFromMasterserver, 
    ConnectingToGameserver, 
    ConnectedToGameserver, 
    Joining, 
    Joined, 
    Leaving, 
    DisconnectingFromGameserver, 
    ConnectingToMasterserver, 
    ConnectedComingFromGameserver, 
    QueuedComingFromGameserver, 
    Disconnecting, 
    Disconnected, 
    ConnectedToMaster
}


/// <summary>
/// ErrorsOnly is 0, Informational 1 and Full 2; an unset field reads ErrorsOnly.
/// </summary>
public enum PhotonLogLevel
{
    ErrorsOnly, 
    Informational, 
    Full
}

#endregion


#region PUN

/// <summary>
/// Off is first (0), so an unset field defaults to Off.
/// </summary>
public enum ViewSynchronization
{
    Off, 
    ReliableDeltaCompressed, 
    Unreliable, 
    UnreliableOnChange
}

/// <summary>
/// OnlyVelocity is 0 and the default; All is 2.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity, 
    OnlyAngularVelocity, 
    All
}


/// <summary>
/// OnlyPosition is 0 and the default; All is last at 4.
/// </summary>
public enum OnSerializeTransform
{
    OnlyPosition, 
    OnlyRotation, 
    OnlyScale, 
    PositionAndRotation, 
    All
}


/// <summary>Available options for targeting RPCs with PhotonNetwork.RPC().</summary>
public enum PhotonTargets
{
    /// <summary>Sends the RPC to everyone else and executes it immediately on this client.</summary>
    All, 
    
    /// <summary>Sends the RPC to everyone else. This client does not execute the RPC.</summary>
    Others, 
    
    /// <summary>Sends the RPC to master client only.</summary>
    MasterClient, 
    
    /// <summary>Sends the RPC to everyone and executes it immediately on this client. New players get the RPC when they join as it's buffered (until this client leaves).</summary>
    AllBuffered, 
    
    /// <summary>Sends the RPC to everyone else. This client does not execute the RPC. New players get the RPC when they join as it's buffered (until this client leaves).</summary>
    OthersBuffered
}

#endregion
/// <summary>
/// Members run from Bool (0) to Color (8) by position.
/// </summary>
public enum PlayMakerPhotonVarTypes
{
    Bool, 
    Int, 
    Float, 
    String, 
    Vector2, 
    Vector3, 
    Quaternion, 
    Rect, 
    Color
}

/// <summary>
/// Declared internal, so only code in the same assembly can name it; CreateGame is 0 and the
/// default.
/// </summary>
internal enum JoinType
{
    CreateGame, 
    JoinGame, 
    JoinRandomGame, 
    JoinOrCreateOnDemand
}
