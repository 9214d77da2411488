// The clock's classes come from versions with their own namespaces; they are used by their plain names throughout.
global using FontsClock;
global using Watch;
global using DeskScape;
global using JaltaRo.UI;
