// Company is another name of Classic.
public enum GameType { Classic, Challenge, Company = Classic }
