CREATE TABLE __SPFactor__ (Id int PRIMARY KEY, total float)
