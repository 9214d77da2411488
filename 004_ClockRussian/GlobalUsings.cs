// The clock's classes come from versions with their own namespaces; they are used by their plain names throughout.
global using FontsClock;
global using Watch;
global using DeskScape;
global using JaltaRo.UI;

// The tests (tests/Tests.csproj) use the clock's internal classes directly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
