/*
 * The states of a race that GameGUI switches between: driving, the pause dialog, the game-over
 * dialog, and the loading screen shown while the next scene loads.
 */
public enum GameStates { RUNNING, PAUSED, OVER, LOADING }
