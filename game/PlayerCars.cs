/*
 * The three cars the player can drive, in the order of the selection menu.
 */
public enum PlayerCars { FERRARIENZO, MURCILAGO, ROADSTREAM }
