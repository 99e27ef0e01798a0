// 003's name for LogLevel, which 003's DirectoryCopier.cs (built here) uses.
global using LogLevel2 = LogLevel;
