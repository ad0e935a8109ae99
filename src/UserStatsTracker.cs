using System;
using System.IO;

using Dradato.Commons.Logging;

/// <summary>
/// Write stats to file
/// 
/// CAUTION: NOT THREADSAFE
/// So be careful if used in threads - concurrency will corrupt file
/// </summary>
public class UserStatsTracker : AbstractLogger {
	
	protected static UserStatsTracker instance;
	
	/// <summary>
	/// Starts a new file once expirationInSec has passed
	/// </summary>
	protected bool canExpire = true;
	
	/// <summary>
	/// <see cref="canExpire"/>
	/// </summary>
	protected int expirationInSec = 36000;

	// <summary>
	//	constructor
	// </summary>		
	protected UserStatsTracker(){
		// init dir
		Directory.CreateDirectory ("DATA/tracking/");
		// Sets the start time and builds the file name; only initialize writes the header line.
		reset();
	}
	
	public static UserStatsTracker Instance{
		get {
			if (instance == null) {
				// These must be set before construction, because reset in the constructor builds
				// the file name from them.
				FILENAME_PREFIX = "tracker_";
				EXT = ".tck";
				instance = new UserStatsTracker ();
			}
			return instance;
		}
	}

	public override void initialize(string initmessage=null){
		if (initmessage == null) {
			// The default header is the start time of the current file.
			initmessage = string.Format (DATE_TIME_LOG_PREFIX_FORMAT, applicationStartTime);
		}
		logToFile (initmessage);
	}

	/// <summary>
	/// Log messages as one line
	/// </summary>
	/// <param name="msgs">Messages</param>
	public virtual void log(params string[] msgs){
		// Writes one line: the timestamp, then each message after a ';'. For example, log("a","b")
		// gives "<timestamp>;a;b", and no messages gives the timestamp alone.
		string buffer = string.Format (DATE_TIME_LOG_PREFIX_FORMAT, DateTime.Now);
		for (int i=0; i < msgs.Length; ++i) {
			buffer+=";"+msgs[i];
		}
		logToFile (buffer);
	}
	
	// <summary>
	//	If we care about file size - reset when expired
	// </summary>	
	protected bool isExpired(){
		if (!canExpire){
			return false;		
		}
		DateTime now = DateTime.Now;
		// Counts from the start of the current file, since reset moves applicationStartTime: 36000
		// s is 10 h per file.
		if ((now - applicationStartTime).TotalSeconds > expirationInSec) {
			return true;
		}
		return false;		
	}
	
	// <summary>
	//	start new logging file (sorted by applicationStartTime)
	// </summary>	
	protected virtual void reset(){
		applicationStartTime = DateTime.Now;
		filename = "DATA/tracking/"+ FILENAME_PREFIX+string.Format(FILENAME_FORMAT, applicationStartTime)+EXT;
	}

	/// <summary>
	/// log never checks expiry, so a caller must call this to roll over to a new file.
	/// </summary>
	public void checkNewFileRequired(){
		if (canExpire && isExpired()){
			reset();
			initialize();
		}
	}

}
