/// <summary>
/// States of a job, from New through Finished.
/// </summary>
public enum JobState { New, Accepted, Assigned, FuneralStart, Buried, Finished }
