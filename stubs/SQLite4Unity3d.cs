// Stand-in for SQLite4Unity3d: the project's ORM calls go to sqlite-net-pcl (namespace SQLite), which has the same API.
global using SQLite;

namespace SQLite4Unity3d
{
}
