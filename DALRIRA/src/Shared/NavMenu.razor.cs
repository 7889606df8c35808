/*
 * Builds the calculator side menu as a Blazor render tree: a Favorites section first, then one
 * collapsible section for each formula group. Each section header flips one of the component's
 * bool submenu fields, and the next render either emits that section's links or leaves them out,
 * while the matching string property adds "open" to the section's class. A link click calls
 * AddNewTab with a calculator type and a title, and AddNewTab hands a fragment to TabService.
 * Favourites are names looked up in the _calcOpeners map, which OnInitialized fills before the
 * first render. Because this part declares IDisposable, the renderer calls Dispose when the menu
 * is removed, and Dispose detaches the favourites handler.
 */
using System;
using System.Linq;
using DALRIRA.Pages.Calculators;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Routing;

namespace DALRIRA.Shared
{
    public partial class NavMenu : ComponentBase, IDisposable
    {
        /// <summary>
        /// Builds the whole side menu on every render. It always emits a Favorites section first,
        /// then one collapsible section per formula group in a fixed order. Each section is a
        /// header that flips one bool field, followed by a submenu that exists only while that
        /// field is true. Each call takes a literal sequence number, and these rise in source
        /// order. Blazor's diff pairs old and new frames by these numbers. A new entry therefore
        /// needs its own numbers that keep the ascending order, not a copy of a neighbour's. Every
        /// Open call must be matched by a Close call in reverse nesting order, or the tree comes
        /// out malformed.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Outer wrapper for the whole menu. It is closed by the last CloseElement in this
            // method, after the nav inside it.
            __builder.OpenElement(0, "div");
            // Sequence numbers start at 0 on this div and rise without gaps to 1631 on the last
            // calculator label. An element inserted between two existing ones has no free number
            // to use. Either the numbers after it are shifted up, or the new entry takes numbers
            // above the current maximum and goes at the end. Reusing a number outside a loop would
            // make the diff pair frames that have nothing to do with each other.
            __builder.AddAttribute(1, "class", "main-nav");
            // Every element here carries this same scoped-style attribute, so styles scoped to
            // this component can match it. Any element added to this method needs it too, or those
            // styles will not reach it.
            __builder.AddAttribute(2, "b-tkmrmdhir9");
            // The nav is marked as a list, and each section's wrapper div is a listitem. Assistive
            // technology then reads the menu as nested lists. Anything placed directly inside it
            // should keep role listitem.
            __builder.OpenElement(3, "nav");
            // The nav gets only its layout class, its list role and the scope attribute. It has no
            // handlers of its own, so all interaction happens on the section headers and links
            // inside it.
            __builder.AddAttribute(4, "class", "flex-column");
            __builder.AddAttribute(5, "role", "list");
            __builder.AddAttribute(6, "b-tkmrmdhir9");
            // Opens the Favorites listitem, which holds the header anchor and, only while
            // _favoritesOpen is true, the submenu div. It is closed after the if block, so the
            // listitem and its header exist whether the section is open or closed, and only the
            // submenu appears and disappears.
            __builder.OpenElement(7, "div");
            // When _favoritesString is null, the concatenation yields "nav-item " and no error, so
            // the header simply gets no extra class.
            __builder.AddAttribute(8, "class", "nav-item " + _favoritesString);
            // Each section wrapper is one listitem of the nav's list. Favorites is the first of 22
            // such listitems, and the 21 formula sections follow in the order this method emits
            // them.
            __builder.AddAttribute(9, "role", "listitem");
            __builder.AddAttribute(10, "b-tkmrmdhir9");
            // The header is an anchor with no href. It exists only to toggle the section and never
            // navigates.
            __builder.OpenElement(11, "a");
            // Only this header gets nav-fav-parent. The formula section headers use "nav-link
            // parent" alone, so styles keyed on nav-fav-parent reach the Favorites heading and no
            // other header.
            __builder.AddAttribute(12, "class", "nav-link parent nav-fav-parent");
            // An anchor without href is not reachable with the Tab key. tabindex 0 puts it into
            // the normal tab order so the keyboard handler below can receive keys.
            __builder.AddAttribute(13, "tabindex", "0");
            // Announces the anchor as a button, since activating it toggles the section rather
            // than following a link.
            __builder.AddAttribute(14, "role", "button");
            // Passes the literal strings "true" and "false" rather than a bool. Blazor drops an
            // attribute whose value is bool false, and aria-expanded must stay present when
            // collapsed so screen readers report the state.
            __builder.AddAttribute(15, "aria-expanded", _favoritesOpen ? "true" : "false");
            // This value must stay identical to the id given to the favourites submenu div below.
            // The div is rendered only while open, so this reference resolves only in that state.
            __builder.AddAttribute(16, "aria-controls", "navsubmenu-favorites");
            // The callback is created with this component as receiver, so the component re-renders
            // after the handler runs. That re-render is what shows or hides the submenu once the
            // flag flips.
            __builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _favoritesOpen = !_favoritesOpen));
            // Keyboard activation goes through ToggleOnSpace with the same flip as the click
            // handler. Both lambdas must change the same field, or mouse and keyboard would drive
            // different state.
            __builder.AddAttribute(18, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => _favoritesOpen = !_favoritesOpen)));
            __builder.AddAttribute(19, "b-tkmrmdhir9");
            // Added as markup, so the character entity in it is parsed into a character rather
            // than shown literally. The trailing space keeps the heading text apart from the
            // indicator span.
            __builder.AddMarkupContent(20, "\r\n                Favorites &#9733; ");
            // The indicator sits in its own span inside the anchor. A click on the sign is
            // therefore a click on the anchor, and it toggles the section just as a click on the
            // heading text does.
            __builder.OpenElement(21, "span");
            __builder.AddAttribute(22, "b-tkmrmdhir9");
            // Shows "-" while open and "+" while closed, and always mirrors _favoritesOpen on the
            // same render.
            __builder.AddContent(23, _favoritesOpen ? "-" : "+");
            // Closes the indicator span, and the CloseElement after it closes the anchor. The
            // anchor must be closed before the submenu opens, because the submenu is a sibling of
            // the header inside the listitem, not a child of the link.
            __builder.CloseElement();
            __builder.CloseElement();
            // While closed, none of the submenu's elements or NavLink components exist. Collapsing
            // removes them from the tree instead of hiding them.
            if (_favoritesOpen)
            {
                // The favourites list is read from FavoritesService while this render runs. When
                // the service raises OnFavoritesChanged, the handler attached in OnInitialized
                // calls StateHasChanged and this method runs again. An added or removed favourite
                // therefore shows on that next render, and the list is only read while this
                // section is open.
                __builder.OpenElement(24, "div");
                // The favourites list uses the same nav-submenu class as the formula sections, so
                // it is styled like them. Only its header differs, through the extra class on the
                // anchor.
                __builder.AddAttribute(25, "class", "nav-submenu");
                // Must equal the aria-controls value on the header above.
                __builder.AddAttribute(26, "id", "navsubmenu-favorites");
                // The submenu is a nested list. Its children are listitems: the placeholder when
                // the service has no favourites, or one listitem for each favourite whose name has
                // an opener in the map.
                __builder.AddAttribute(27, "role", "list");
                __builder.AddAttribute(28, "b-tkmrmdhir9");
                // The emptiness test and the loop below each call FavoritesService.GetAll. While
                // this section is open, the list is therefore read twice per render.
                if (!FavoritesService.GetAll().Any())
                {
                    // The placeholder keeps role listitem so the submenu's list role still has a
                    // valid child when there are no favourites. It is plain text, not a link, so
                    // it opens nothing.
                    __builder.AddMarkupContent(29, "<div class=\"nav-item\" role=\"listitem\" b-tkmrmdhir9><span class=\"nav-link nav-fav-empty\" b-tkmrmdhir9>No Favorite Formulas</span></div>");
                }
                else
                {
                    // Every favourite reuses sequence numbers 30 to 39 and no key is set. The diff
                    // therefore matches favourite items by position. When a favourite is removed
                    // or the list is reordered, the existing elements are updated in place rather
                    // than moved.
                    foreach (var fav in FavoritesService.GetAll())
                    {
                        // A favourite name is used directly as the key into _calcOpeners. A name
                        // with no entry renders nothing. If no name has an entry, the submenu is
                        // left empty, and the "No Favorite Formulas" placeholder is not shown
                        // either, because that check looks only at whether GetAll has any items.
                        if (_calcOpeners.TryGetValue(fav, out var opener))
                        {
                            // Worked example: with stored favourites "Grade", "Unknown" and
                            // "Apogee", the loop emits two listitems, one for "Grade" and one for
                            // "Apogee", and both open with sequence 30. "Unknown" fails
                            // TryGetValue and adds no frames, so it leaves no gap and no empty row
                            // in the list.
                            __builder.OpenElement(30, "div");
                            // Favourite listitems use "nav-item" with no trailing space, unlike
                            // the formula entries further down. Both strings name the same single
                            // class, so favourites and section entries get the same styles.
                            __builder.AddAttribute(31, "class", "nav-item");
                            __builder.AddAttribute(32, "role", "listitem");
                            __builder.AddAttribute(33, "b-tkmrmdhir9");
                            // NavLink renders an anchor and forwards attributes that are not its
                            // own parameters onto that anchor, here class, href and onclick. The
                            // opener therefore runs from a click on the rendered link, in the same
                            // way the section entries call AddNewTab.
                            __builder.OpenComponent(34, typeof(NavLink));
                            // The link class matches the one used on every formula entry, so a
                            // favourite is styled like the calculator link it stands for in its
                            // section.
                            __builder.AddAttribute(35, "class", "nav-link");
                            // This href performs no navigation, so the entry acts only through its
                            // onclick handler. The same href is used on every calculator link
                            // below.
                            __builder.AddAttribute(36, "href", "javascript:void(0)");
                            // The opener found for this favourite becomes the click handler.
                            // Because it is declared inside the loop body, each item's callback
                            // keeps its own opener and not the last one in the list.
                            __builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, opener));
                            // ChildContent gets the name as stored, not the map key. Because
                            // lookups ignore case, a stored "grade" shows as "grade" in this list
                            // but opens a tab titled "Grade". The opener was built from the key
                            // string, not from fav.
                            __builder.AddAttribute(38, "ChildContent", (RenderFragment)((__builder2) =>
                            {
                                // The favourite name is added as text content, not markup.
                                // Characters such as angle brackets in a stored name are encoded
                                // rather than parsed as HTML.
                                __builder2.AddContent(39, fav);
                            }));
                            __builder.CloseComponent();
                            __builder.CloseElement();
                        }
                    }
                }
                // Closes the favourites submenu div. It is reached only inside the open branch,
                // which keeps the Open and Close calls paired in both states.
                __builder.CloseElement();
            }
            // Closes the Favorites listitem that wraps the header and the submenu.
            __builder.CloseElement();
            // Whitespace between sections is kept as text nodes. Changing or removing it can alter
            // spacing between inline content but not structure.
            __builder.AddMarkupContent(40, "\r\n\r\n        ");
            // Opens the Speed and Velocity listitem. The section uses sequence numbers 41 to 127:
            // 41 to 57 for the listitem and header, 58 to 62 for the submenu div, and six entries
            // after that. Each entry takes ten numbers, and the whitespace frame between two
            // entries takes one more, so entries start at 63, 74, 85, 96, 107 and 118.
            __builder.OpenElement(41, "div");
            // The "Speed and Velocity" section is driven by KineticEnergyEquivalentString and
            // KineticEnergyEquivalentSubMenu. The field names do not follow the visible heading,
            // so edits to this section belong to these names.
            __builder.AddAttribute(42, "class", "nav-item " + KineticEnergyEquivalentString);
            // The role and scope attributes on each section listitem are the same as on the
            // Favorites listitem. Only the class value differs between sections, and it carries
            // the section's open marker.
            __builder.AddAttribute(43, "role", "listitem");
            __builder.AddAttribute(44, "b-tkmrmdhir9");
            // The header is an anchor without href, so it does not navigate. The section opens and
            // closes only through the two handlers attached to it below.
            __builder.OpenElement(45, "a");
            // Formula section headers use "nav-link parent" without nav-fav-parent, so they share
            // one style and stay distinct from the Favorites heading.
            __builder.AddAttribute(46, "class", "nav-link parent");
            __builder.AddAttribute(47, "tabindex", "0");
            __builder.AddAttribute(48, "role", "button");
            // aria-expanded and the if statement below read the same flag in the same render. A
            // header that reports "true" therefore has its submenu div present in the frames of
            // that render, and one that reports "false" has none.
            __builder.AddAttribute(49, "aria-expanded", KineticEnergyEquivalentSubMenu ? "true" : "false");
            // Must match the id on the Speed and Velocity submenu div below.
            __builder.AddAttribute(50, "aria-controls", "navsubmenu-speed-velocity");
            // Toggles only this section's flag. Other sections keep their state, so several can be
            // open at once.
            __builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KineticEnergyEquivalentSubMenu = !KineticEnergyEquivalentSubMenu));
            // An anchor without href does not turn Enter into a click. Enter therefore reaches
            // only this keydown handler, and the flag flips once per press instead of twice.
            __builder.AddAttribute(52, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => KineticEnergyEquivalentSubMenu = !KineticEnergyEquivalentSubMenu)));
            __builder.AddAttribute(53, "b-tkmrmdhir9");
            __builder.AddMarkupContent(54, "\r\n                Speed and Velocity ");
            __builder.OpenElement(55, "span");
            __builder.AddAttribute(56, "b-tkmrmdhir9");
            // The sign is computed from KineticEnergyEquivalentSubMenu, the same flag the onclick
            // flips. After a click, the next render shows "-" for a section that has just opened
            // and "+" for one that has just closed.
            __builder.AddContent(57, KineticEnergyEquivalentSubMenu ? "-" : "+");
            __builder.CloseElement();
            // Closes the header anchor. Sequence 57 is the last header frame and the submenu's
            // first frame is 58, so the header range and the submenu range meet without
            // overlapping.
            __builder.CloseElement();
            // Every section after this one follows the same pattern. Its flag decides whether the
            // submenu div and its links are emitted, and its header always renders.
            if (KineticEnergyEquivalentSubMenu)
            {
                // The submenu opens at sequence 58. When the flag is false, frames 58 to 127 are
                // left out of that render and the diff treats them as removed. Reopening the
                // section therefore builds new NavLink components instead of restoring the earlier
                // ones.
                __builder.OpenElement(58, "div");
                __builder.AddAttribute(59, "class", "nav-submenu");
                __builder.AddAttribute(60, "id", "navsubmenu-speed-velocity");
                __builder.AddAttribute(61, "role", "list");
                __builder.AddAttribute(62, "b-tkmrmdhir9");
                // First entry's listitem, at sequence 63. Its ten numbers run to 72 for the label
                // markup, and 73 is the whitespace text that separates it from the next entry.
                __builder.OpenElement(63, "div");
                // The trailing space in "nav-item " is harmless in a class list. Every calculator
                // entry repeats it.
                __builder.AddAttribute(64, "class", "nav-item ");
                __builder.AddAttribute(65, "role", "listitem");
                __builder.AddAttribute(66, "b-tkmrmdhir9");
                // Each entry is a NavLink inside a listitem div. The NavLink is closed with
                // CloseComponent and its wrapper with CloseElement, in that order.
                __builder.OpenComponent(67, typeof(NavLink));
                __builder.AddAttribute(68, "class", "nav-link");
                __builder.AddAttribute(69, "href", "javascript:void(0)");
                // The type argument chooses which calculator opens, and the string is passed along
                // with it to AddNewTab. The visible label comes separately from the ChildContent
                // fragment below, so changing one does not change the other.
                __builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedSlidingStop>("Speed Sliding To Stop")));
                // Child content is built in its own fragment with a separate builder. Its sequence
                // numbers still continue the single ascending sequence of this method.
                __builder.AddAttribute(71, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    // HTML collapses the newlines and indentation around the label, so the link
                    // reads "Speed Sliding Stop". The title passed to AddNewTab is "Speed Sliding
                    // To Stop", which is also the opener map key. The tab and any favourite
                    // therefore carry the longer name, while this menu shows the shorter one.
                    __builder2.AddMarkupContent(72, "\r\n                        Speed Sliding Stop\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Whitespace text between two entries. It sits between listitems, not inside one,
                // so it becomes a text node child of the submenu list.
                __builder.AddMarkupContent(73, "\r\n                ");
                __builder.OpenElement(74, "div");
                __builder.AddAttribute(75, "class", "nav-item ");
                __builder.AddAttribute(76, "role", "listitem");
                __builder.AddAttribute(77, "b-tkmrmdhir9");
                __builder.OpenComponent(78, typeof(NavLink));
                __builder.AddAttribute(79, "class", "nav-link");
                __builder.AddAttribute(80, "href", "javascript:void(0)");
                // VelocitySlidingStop is written without a namespace and resolves through the
                // using directive for DALRIRA.Pages.Calculators. The opener map names the same
                // type in full, and both paths call AddNewTab with the title "Velocity Sliding
                // Stop".
                __builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocitySlidingStop>("Velocity Sliding Stop")));
                __builder.AddAttribute(82, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    // The label and the title are the same string here. The menu text, the tab
                    // title and the opener map key all read "Velocity Sliding Stop", so this entry
                    // and a favourite of that name look alike in both places.
                    __builder2.AddMarkupContent(83, "\r\n                        Velocity Sliding Stop\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(84, "\r\n                ");
                __builder.OpenElement(85, "div");
                __builder.AddAttribute(86, "class", "nav-item ");
                __builder.AddAttribute(87, "role", "listitem");
                __builder.AddAttribute(88, "b-tkmrmdhir9");
                __builder.OpenComponent(89, typeof(NavLink));
                __builder.AddAttribute(90, "class", "nav-link");
                __builder.AddAttribute(91, "href", "javascript:void(0)");
                // The title "Velocity with KE and Weight" matches its map key exactly. Opening
                // this calculator from the menu or from a favourite of that name gives the same
                // type and the same tab title.
                __builder.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityKe>("Velocity with KE and Weight")));
                __builder.AddAttribute(93, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(94, "\r\n                        Velocity with KE and Weight\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(95, "\r\n                ");
                __builder.OpenElement(96, "div");
                __builder.AddAttribute(97, "class", "nav-item ");
                __builder.AddAttribute(98, "role", "listitem");
                __builder.AddAttribute(99, "b-tkmrmdhir9");
                __builder.OpenComponent(100, typeof(NavLink));
                __builder.AddAttribute(101, "class", "nav-link");
                __builder.AddAttribute(102, "href", "javascript:void(0)");
                // SpeedKe is the speed counterpart of the entry above. The two differ only in type
                // and title, and each has its own map key, so favouriting one does not list the
                // other.
                __builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedKe>("Speed with KE and Weight")));
                __builder.AddAttribute(104, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(105, "\r\n                        Speed with KE and Weight\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(106, "\r\n                ");
                __builder.OpenElement(107, "div");
                __builder.AddAttribute(108, "class", "nav-item ");
                __builder.AddAttribute(109, "role", "listitem");
                __builder.AddAttribute(110, "b-tkmrmdhir9");
                __builder.OpenComponent(111, typeof(NavLink));
                __builder.AddAttribute(112, "class", "nav-link");
                __builder.AddAttribute(113, "href", "javascript:void(0)");
                // Two clicks on this entry make two CreateTab calls with the title "Speed
                // Combined", each with its own fragment. Each tab then gets its own SpeedCombined
                // instance when its fragment renders.
                __builder.AddAttribute(114, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedCombined>("Speed Combined")));
                __builder.AddAttribute(115, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(116, "\r\n                        Speed Combined\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(117, "\r\n                ");
                __builder.OpenElement(118, "div");
                __builder.AddAttribute(119, "class", "nav-item ");
                __builder.AddAttribute(120, "role", "listitem");
                __builder.AddAttribute(121, "b-tkmrmdhir9");
                __builder.OpenComponent(122, typeof(NavLink));
                __builder.AddAttribute(123, "class", "nav-link");
                __builder.AddAttribute(124, "href", "javascript:void(0)");
                // Last entry in this section, with its listitem opened at 118. VelocityCombined
                // takes numbers 118 to 127, and no whitespace frame follows it before the submenu
                // closes.
                __builder.AddAttribute(125, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityCombined>("Velocity Combined")));
                __builder.AddAttribute(126, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(127, "\r\n                        Velocity Combined\r\n                    ");
                }));
                __builder.CloseComponent();
                // Closes the last entry's listitem. The CloseElement after it ends the submenu
                // div, and the one after the if ends the section listitem. That gives three closes
                // in a row while the section is open and one while it is closed.
                __builder.CloseElement();
                // Closes the Speed and Velocity submenu div, inside its open branch.
                __builder.CloseElement();
            }
            // Closes the Speed and Velocity listitem. This is done outside the if, so it runs in
            // both open and closed states.
            __builder.CloseElement();
            // Whitespace text at sequence 128, between the Speed and Velocity listitem and the
            // Conversions listitem. It sits outside every if, so it is emitted whether or not
            // either section is open.
            __builder.AddMarkupContent(128, "\r\n\r\n        ");
            // Conversions section, sequence 129 to 171. Numbers 129 to 145 cover the listitem and
            // header, and 146 to 150 the submenu div. The two entries start at 151 and 162, with
            // the whitespace frame 161 between them.
            __builder.OpenElement(129, "div");
            // The Conversions section uses ConversionsString for its extra class and
            // ConversionsSubMenu for its open state.
            __builder.AddAttribute(130, "class", "nav-item " + ConversionsString);
            __builder.AddAttribute(131, "role", "listitem");
            __builder.AddAttribute(132, "b-tkmrmdhir9");
            __builder.OpenElement(133, "a");
            __builder.AddAttribute(134, "class", "nav-link parent");
            __builder.AddAttribute(135, "tabindex", "0");
            __builder.AddAttribute(136, "role", "button");
            // The header reads ConversionsSubMenu in three places: aria-expanded, the sign and the
            // if. The class property is derived from the same flag, so all four agree after a
            // single toggle.
            __builder.AddAttribute(137, "aria-expanded", ConversionsSubMenu ? "true" : "false");
            // Must match the id on the Conversions submenu div below.
            __builder.AddAttribute(138, "aria-controls", "navsubmenu-conversions");
            __builder.AddAttribute(139, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConversionsSubMenu = !ConversionsSubMenu));
            // Holding a key down repeats keydown events, and each repeat of Space or Enter flips
            // the flag again. An even number of events leaves the section in the state it started
            // in.
            __builder.AddAttribute(140, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => ConversionsSubMenu = !ConversionsSubMenu)));
            __builder.AddAttribute(141, "b-tkmrmdhir9");
            __builder.AddMarkupContent(142, "\r\n                Conversions ");
            __builder.OpenElement(143, "span");
            __builder.AddAttribute(144, "b-tkmrmdhir9");
            __builder.AddContent(145, ConversionsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (ConversionsSubMenu)
            {
                __builder.OpenElement(146, "div");
                __builder.AddAttribute(147, "class", "nav-submenu");
                __builder.AddAttribute(148, "id", "navsubmenu-conversions");
                __builder.AddAttribute(149, "role", "list");
                __builder.AddAttribute(150, "b-tkmrmdhir9");
                __builder.OpenElement(151, "div");
                __builder.AddAttribute(152, "class", "nav-item ");
                __builder.AddAttribute(153, "role", "listitem");
                __builder.AddAttribute(154, "b-tkmrmdhir9");
                __builder.OpenComponent(155, typeof(NavLink));
                __builder.AddAttribute(156, "class", "nav-link");
                __builder.AddAttribute(157, "href", "javascript:void(0)");
                // VelocityConvert is paired with the title "MPH to FPS", and SpeedConvert below
                // with "FPS to MPH". Each pairing exists only in these lambdas and in the matching
                // map entries. Changing the type in one place but not the other makes the menu and
                // a favourite of the same name open different calculators.
                __builder.AddAttribute(158, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityConvert>("MPH to FPS")));
                __builder.AddAttribute(159, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(160, "\r\n                        MPH to FPS\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // This separator has an extra blank line compared with the single newline used
                // between entries in Speed and Velocity. Only the content of the text node
                // differs, and the list structure stays the same.
                __builder.AddMarkupContent(161, "\r\n\r\n                ");
                __builder.OpenElement(162, "div");
                __builder.AddAttribute(163, "class", "nav-item ");
                __builder.AddAttribute(164, "role", "listitem");
                __builder.AddAttribute(165, "b-tkmrmdhir9");
                __builder.OpenComponent(166, typeof(NavLink));
                __builder.AddAttribute(167, "class", "nav-link");
                __builder.AddAttribute(168, "href", "javascript:void(0)");
                // The label markup, the title and the map key all read "FPS to MPH", so all three
                // spellings agree for this entry.
                __builder.AddAttribute(169, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedConvert>("FPS to MPH")));
                __builder.AddAttribute(170, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(171, "\r\n                        FPS to MPH\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Closes the Conversions submenu div. The next CloseElement, outside the if,
                // closes the Conversions listitem.
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(172, "\r\n\r\n        ");
            // Grade and Superelevation section, sequence 173 to 215. Its two entries start at 195
            // and 206, with the whitespace frame 205 between them.
            __builder.OpenElement(173, "div");
            // The class field is spelt GradeSuperlevatationString, while the flag is
            // GradeSuperelevationSubMenu. Both names are used exactly as declared, so a rename
            // must touch each of them separately.
            __builder.AddAttribute(174, "class", "nav-item " + GradeSuperlevatationString);
            __builder.AddAttribute(175, "role", "listitem");
            __builder.AddAttribute(176, "b-tkmrmdhir9");
            __builder.OpenElement(177, "a");
            __builder.AddAttribute(178, "class", "nav-link parent");
            __builder.AddAttribute(179, "tabindex", "0");
            __builder.AddAttribute(180, "role", "button");
            // aria-expanded and the handlers read GradeSuperelevationSubMenu directly, while the
            // class line reaches the same flag through its string property. A toggle therefore
            // updates the class and the ARIA state in the same render.
            __builder.AddAttribute(181, "aria-expanded", GradeSuperelevationSubMenu ? "true" : "false");
            // Must match the id on the Grade and Superelevation submenu div below.
            __builder.AddAttribute(182, "aria-controls", "navsubmenu-grade-superelevation");
            __builder.AddAttribute(183, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GradeSuperelevationSubMenu = !GradeSuperelevationSubMenu));
            __builder.AddAttribute(184, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => GradeSuperelevationSubMenu = !GradeSuperelevationSubMenu)));
            __builder.AddAttribute(185, "b-tkmrmdhir9");
            __builder.AddMarkupContent(186, "\r\n                Grade and Superelevation ");
            __builder.OpenElement(187, "span");
            __builder.AddAttribute(188, "b-tkmrmdhir9");
            __builder.AddContent(189, GradeSuperelevationSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (GradeSuperelevationSubMenu)
            {
                __builder.OpenElement(190, "div");
                __builder.AddAttribute(191, "class", "nav-submenu");
                __builder.AddAttribute(192, "id", "navsubmenu-grade-superelevation");
                __builder.AddAttribute(193, "role", "list");
                __builder.AddAttribute(194, "b-tkmrmdhir9");
                __builder.OpenElement(195, "div");
                __builder.AddAttribute(196, "class", "nav-item ");
                __builder.AddAttribute(197, "role", "listitem");
                __builder.AddAttribute(198, "b-tkmrmdhir9");
                __builder.OpenComponent(199, typeof(NavLink));
                __builder.AddAttribute(200, "class", "nav-link");
                __builder.AddAttribute(201, "href", "javascript:void(0)");
                // The title "Grade" is also the start of the keys "Grade Angle in Degrees" and
                // "Grade Percent". A dictionary lookup compares whole strings, so a favourite
                // named "Grade" opens this calculator only.
                __builder.AddAttribute(202, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Grade>("Grade")));
                __builder.AddAttribute(203, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(204, "\r\n                        Grade\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(205, "\r\n\r\n                ");
                __builder.OpenElement(206, "div");
                __builder.AddAttribute(207, "class", "nav-item ");
                __builder.AddAttribute(208, "role", "listitem");
                __builder.AddAttribute(209, "b-tkmrmdhir9");
                __builder.OpenComponent(210, typeof(NavLink));
                __builder.AddAttribute(211, "class", "nav-link");
                __builder.AddAttribute(212, "href", "javascript:void(0)");
                // Superelevation opens with the title "Superelevation". The map keys "Speed with
                // Superelevation" and "Velocity with Superelevation" belong to SpeedSe and
                // VelocitySe in the Critical Speed section, not to this type.
                __builder.AddAttribute(213, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Superelevation>("Superelevation")));
                __builder.AddAttribute(214, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(215, "\r\n                        Superelevation\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Closes the Grade and Superelevation submenu div. It is reached only while
                // GradeSuperelevationSubMenu is true, so the open and close calls stay paired in
                // both states.
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(216, "\r\n\r\n        ");
            // Center of Mass section, sequence 217 to 281. Its four entries start at 239, 250, 261
            // and 272, each ten numbers long, with a whitespace frame before every entry except
            // the first.
            __builder.OpenElement(217, "div");
            // The class field name is singular, CenterMassEquationString, and the flag name is
            // plural, CenterMassEquationsSubMenu.
            __builder.AddAttribute(218, "class", "nav-item " + CenterMassEquationString);
            __builder.AddAttribute(219, "role", "listitem");
            __builder.AddAttribute(220, "b-tkmrmdhir9");
            __builder.OpenElement(221, "a");
            __builder.AddAttribute(222, "class", "nav-link parent");
            __builder.AddAttribute(223, "tabindex", "0");
            __builder.AddAttribute(224, "role", "button");
            __builder.AddAttribute(225, "aria-expanded", CenterMassEquationsSubMenu ? "true" : "false");
            // Must match the id on the Center of Mass submenu div below.
            __builder.AddAttribute(226, "aria-controls", "navsubmenu-center-of-mass");
            // The onclick flips CenterMassEquationsSubMenu. The class line reads
            // CenterMassEquationString, which is derived from that flag, so the class and the
            // submenu change together on the next render.
            __builder.AddAttribute(227, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CenterMassEquationsSubMenu = !CenterMassEquationsSubMenu));
            __builder.AddAttribute(228, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => CenterMassEquationsSubMenu = !CenterMassEquationsSubMenu)));
            __builder.AddAttribute(229, "b-tkmrmdhir9");
            __builder.AddMarkupContent(230, "\r\n                Center of Mass Equations ");
            __builder.OpenElement(231, "span");
            __builder.AddAttribute(232, "b-tkmrmdhir9");
            __builder.AddContent(233, CenterMassEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (CenterMassEquationsSubMenu)
            {
                __builder.OpenElement(234, "div");
                __builder.AddAttribute(235, "class", "nav-submenu");
                __builder.AddAttribute(236, "id", "navsubmenu-center-of-mass");
                __builder.AddAttribute(237, "role", "list");
                __builder.AddAttribute(238, "b-tkmrmdhir9");
                __builder.OpenElement(239, "div");
                __builder.AddAttribute(240, "class", "nav-item ");
                __builder.AddAttribute(241, "role", "listitem");
                __builder.AddAttribute(242, "b-tkmrmdhir9");
                __builder.OpenComponent(243, typeof(NavLink));
                __builder.AddAttribute(244, "class", "nav-link");
                __builder.AddAttribute(245, "href", "javascript:void(0)");
                // CoMLongitudinalFront opens with the title "CoM Longitudinal Front", the same
                // string the map uses as its key. This entry and a favourite of that name
                // therefore produce identical tabs.
                __builder.AddAttribute(246, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoMLongitudinalFront>("CoM Longitudinal Front")));
                __builder.AddAttribute(247, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(248, "\r\n                        CoM Longitudinal Front\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(249, "\r\n                ");
                __builder.OpenElement(250, "div");
                __builder.AddAttribute(251, "class", "nav-item ");
                __builder.AddAttribute(252, "role", "listitem");
                __builder.AddAttribute(253, "b-tkmrmdhir9");
                __builder.OpenComponent(254, typeof(NavLink));
                __builder.AddAttribute(255, "class", "nav-link");
                __builder.AddAttribute(256, "href", "javascript:void(0)");
                // CoMLongitudinalRear is paired with "CoM Longitudinal Rear". The front and rear
                // entries differ only in the last word of the title and in the type.
                __builder.AddAttribute(257, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoMLongitudinalRear>("CoM Longitudinal Rear")));
                __builder.AddAttribute(258, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(259, "\r\n                        CoM Longitudinal Rear\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(260, "\r\n                ");
                __builder.OpenElement(261, "div");
                __builder.AddAttribute(262, "class", "nav-item ");
                __builder.AddAttribute(263, "role", "listitem");
                __builder.AddAttribute(264, "b-tkmrmdhir9");
                __builder.OpenComponent(265, typeof(NavLink));
                __builder.AddAttribute(266, "class", "nav-link");
                __builder.AddAttribute(267, "href", "javascript:void(0)");
                // CoMLateralLeft and CoMLateralRight below form the lateral pair. Their map keys
                // differ only in "Left" and "Right", so the last word of a favourite's name alone
                // decides which calculator opens.
                __builder.AddAttribute(268, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoMLateralLeft>("CoM Lateral Left")));
                __builder.AddAttribute(269, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(270, "\r\n                        CoM Lateral Left\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(271, "\r\n                ");
                __builder.OpenElement(272, "div");
                __builder.AddAttribute(273, "class", "nav-item ");
                __builder.AddAttribute(274, "role", "listitem");
                __builder.AddAttribute(275, "b-tkmrmdhir9");
                __builder.OpenComponent(276, typeof(NavLink));
                __builder.AddAttribute(277, "class", "nav-link");
                __builder.AddAttribute(278, "href", "javascript:void(0)");
                // Last Center of Mass entry, with its listitem at 272. It takes numbers 272 to
                // 281, with no whitespace frame after it.
                __builder.AddAttribute(279, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoMLateralRight>("CoM Lateral Right")));
                __builder.AddAttribute(280, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(281, "\r\n                        CoM Lateral Right\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Closes the Center of Mass submenu. The section listitem is closed after the if,
                // as in the sections above.
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(282, "\r\n\r\n        ");
            // Acceleration/Deceleration Rate section, sequence 283 to 314. It has a single entry
            // at 305, so there is no whitespace frame inside its submenu.
            __builder.OpenElement(283, "div");
            // A section with a single entry still uses the full header, flag and submenu
            // structure, so it collapses like the others.
            __builder.AddAttribute(284, "class", "nav-item " + AccelerationDecelerationRateString);
            __builder.AddAttribute(285, "role", "listitem");
            __builder.AddAttribute(286, "b-tkmrmdhir9");
            __builder.OpenElement(287, "a");
            __builder.AddAttribute(288, "class", "nav-link parent");
            __builder.AddAttribute(289, "tabindex", "0");
            __builder.AddAttribute(290, "role", "button");
            __builder.AddAttribute(291, "aria-expanded", AccelerationDecelerationRateSubMenu ? "true" : "false");
            // Must match the id on the Acceleration/Deceleration Rate submenu div below.
            __builder.AddAttribute(292, "aria-controls", "navsubmenu-accel-decel-rate");
            __builder.AddAttribute(293, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AccelerationDecelerationRateSubMenu = !AccelerationDecelerationRateSubMenu));
            __builder.AddAttribute(294, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => AccelerationDecelerationRateSubMenu = !AccelerationDecelerationRateSubMenu)));
            __builder.AddAttribute(295, "b-tkmrmdhir9");
            // The heading reads "Acceleration/Deceleration Rate" with no spaces around the slash.
            // The entry's title below uses " / " with spaces, so the heading and the tab title are
            // different strings.
            __builder.AddMarkupContent(296, "\r\n                Acceleration/Deceleration Rate ");
            __builder.OpenElement(297, "span");
            __builder.AddAttribute(298, "b-tkmrmdhir9");
            __builder.AddContent(299, AccelerationDecelerationRateSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (AccelerationDecelerationRateSubMenu)
            {
                __builder.OpenElement(300, "div");
                __builder.AddAttribute(301, "class", "nav-submenu");
                __builder.AddAttribute(302, "id", "navsubmenu-accel-decel-rate");
                __builder.AddAttribute(303, "role", "list");
                __builder.AddAttribute(304, "b-tkmrmdhir9");
                __builder.OpenElement(305, "div");
                __builder.AddAttribute(306, "class", "nav-item ");
                __builder.AddAttribute(307, "role", "listitem");
                __builder.AddAttribute(308, "b-tkmrmdhir9");
                __builder.OpenComponent(309, typeof(NavLink));
                __builder.AddAttribute(310, "class", "nav-link");
                __builder.AddAttribute(311, "href", "javascript:void(0)");
                // The key "Acceleration / Deceleration Rate" has spaces around the slash.
                // OrdinalIgnoreCase ignores case but not spacing. A favourite stored as
                // "acceleration / deceleration rate" therefore opens this calculator, while
                // "Acceleration/Deceleration Rate" finds no opener and is left out of the
                // favourites list.
                __builder.AddAttribute(312, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<AccelerationDecelerationRate>("Acceleration / Deceleration Rate")));
                __builder.AddAttribute(313, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(314, "\r\n                        Acceleration / Deceleration Rate\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Closes the one-entry submenu div. The closing order is the same as in longer
                // sections: entry listitem, then submenu, then the section listitem after the if.
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(315, "\r\n\r\n        ");
            // Friction section, sequence 316 to 413. Its seven entries start at 338, 349, 360,
            // 371, 382, 393 and 404, and it has the second-longest submenu after Vector Sum
            // Analysis, level with Airborne.
            __builder.OpenElement(316, "div");
            // The friction section is driven by AccelerationDecelerationFactorsString and
            // AccelerationDecelerationFactorsSubMenu. These are not the same fields as the
            // Acceleration/Deceleration Rate section above.
            __builder.AddAttribute(317, "class", "nav-item " + AccelerationDecelerationFactorsString);
            __builder.AddAttribute(318, "role", "listitem");
            __builder.AddAttribute(319, "b-tkmrmdhir9");
            __builder.OpenElement(320, "a");
            __builder.AddAttribute(321, "class", "nav-link parent");
            __builder.AddAttribute(322, "tabindex", "0");
            __builder.AddAttribute(323, "role", "button");
            __builder.AddAttribute(324, "aria-expanded", AccelerationDecelerationFactorsSubMenu ? "true" : "false");
            // This id is shorter than the heading suggests. It must match the id on the friction
            // submenu div below.
            __builder.AddAttribute(325, "aria-controls", "navsubmenu-cof");
            __builder.AddAttribute(326, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AccelerationDecelerationFactorsSubMenu = !AccelerationDecelerationFactorsSubMenu));
            __builder.AddAttribute(327, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => AccelerationDecelerationFactorsSubMenu = !AccelerationDecelerationFactorsSubMenu)));
            __builder.AddAttribute(328, "b-tkmrmdhir9");
            __builder.AddMarkupContent(329, "\r\n                Coeficient of Friction ");
            __builder.OpenElement(330, "span");
            __builder.AddAttribute(331, "b-tkmrmdhir9");
            __builder.AddContent(332, AccelerationDecelerationFactorsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (AccelerationDecelerationFactorsSubMenu)
            {
                __builder.OpenElement(333, "div");
                __builder.AddAttribute(334, "class", "nav-submenu");
                __builder.AddAttribute(335, "id", "navsubmenu-cof");
                __builder.AddAttribute(336, "role", "list");
                __builder.AddAttribute(337, "b-tkmrmdhir9");
                __builder.OpenElement(338, "div");
                __builder.AddAttribute(339, "class", "nav-item ");
                __builder.AddAttribute(340, "role", "listitem");
                __builder.AddAttribute(341, "b-tkmrmdhir9");
                __builder.OpenComponent(342, typeof(NavLink));
                __builder.AddAttribute(343, "class", "nav-link");
                __builder.AddAttribute(344, "href", "javascript:void(0)");
                // CoFMain opens with "Coefficient of Friction Adjustments". The label, the title
                // and the map key use the same string.
                __builder.AddAttribute(345, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFMain>("Coefficient of Friction Adjustments")));
                __builder.AddAttribute(346, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(347, "\r\n                        Coefficient of Friction Adjustments\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(348, "\r\n                ");
                __builder.OpenElement(349, "div");
                __builder.AddAttribute(350, "class", "nav-item ");
                __builder.AddAttribute(351, "role", "listitem");
                __builder.AddAttribute(352, "b-tkmrmdhir9");
                __builder.OpenComponent(353, typeof(NavLink));
                __builder.AddAttribute(354, "class", "nav-link");
                __builder.AddAttribute(355, "href", "javascript:void(0)");
                // CoFPull opens with the title "Drag Sled". The type and the title share no words,
                // so besides this lambda only the map entry with key "Drag Sled" ties them
                // together.
                __builder.AddAttribute(356, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFPull>("Drag Sled")));
                __builder.AddAttribute(357, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    // The label markup has one more leading space than the others. HTML collapses
                    // it with the surrounding whitespace, so the link still reads "Drag Sled".
                    __builder2.AddMarkupContent(358, "\r\n                         Drag Sled\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(359, "\r\n                ");
                __builder.OpenElement(360, "div");
                __builder.AddAttribute(361, "class", "nav-item ");
                __builder.AddAttribute(362, "role", "listitem");
                __builder.AddAttribute(363, "b-tkmrmdhir9");
                __builder.OpenComponent(364, typeof(NavLink));
                __builder.AddAttribute(365, "class", "nav-link");
                __builder.AddAttribute(366, "href", "javascript:void(0)");
                // CoFSkid opens with "Skid Testing". The label, the title and the map key match,
                // so the entry reads the same in this menu, on its tab and in the Favorites list.
                __builder.AddAttribute(367, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFSkid>("Skid Testing")));
                __builder.AddAttribute(368, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(369, "\r\n                        Skid Testing\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(370, "\r\n                ");
                __builder.OpenElement(371, "div");
                __builder.AddAttribute(372, "class", "nav-item ");
                __builder.AddAttribute(373, "role", "listitem");
                __builder.AddAttribute(374, "b-tkmrmdhir9");
                __builder.OpenComponent(375, typeof(NavLink));
                __builder.AddAttribute(376, "class", "nav-link");
                __builder.AddAttribute(377, "href", "javascript:void(0)");
                // The titles "Accel/Decel Factor with Velocity" and "Accel/Decel Factor with
                // Distance" differ only in their last word. They map to CoFAccel and CoFDist
                // respectively.
                __builder.AddAttribute(378, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFAccel>("Accel/Decel Factor with Velocity")));
                __builder.AddAttribute(379, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(380, "\r\n                        Accel/Decel Factor with Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(381, "\r\n                ");
                __builder.OpenElement(382, "div");
                __builder.AddAttribute(383, "class", "nav-item ");
                __builder.AddAttribute(384, "role", "listitem");
                __builder.AddAttribute(385, "b-tkmrmdhir9");
                __builder.OpenComponent(386, typeof(NavLink));
                __builder.AddAttribute(387, "class", "nav-link");
                __builder.AddAttribute(388, "href", "javascript:void(0)");
                __builder.AddAttribute(389, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFDist>("Accel/Decel Factor with Distance")));
                __builder.AddAttribute(390, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(391, "\r\n                        Accel/Decel Factor with Distance\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(392, "\r\n                ");
                __builder.OpenElement(393, "div");
                __builder.AddAttribute(394, "class", "nav-item ");
                __builder.AddAttribute(395, "role", "listitem");
                __builder.AddAttribute(396, "b-tkmrmdhir9");
                __builder.OpenComponent(397, typeof(NavLink));
                __builder.AddAttribute(398, "class", "nav-link");
                __builder.AddAttribute(399, "href", "javascript:void(0)");
                // CoFHiLo's title "With Starting and Ending Velocity" does not name its section.
                // The Favorites list shows the stored name on its own, without the section heading
                // around it, so a favourite of this calculator appears there as this phrase alone.
                __builder.AddAttribute(400, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFHiLo>("With Starting and Ending Velocity")));
                __builder.AddAttribute(401, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(402, "\r\n                        With Starting and Ending Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(403, "\r\n                ");
                __builder.OpenElement(404, "div");
                __builder.AddAttribute(405, "class", "nav-item ");
                __builder.AddAttribute(406, "role", "listitem");
                __builder.AddAttribute(407, "b-tkmrmdhir9");
                __builder.OpenComponent(408, typeof(NavLink));
                __builder.AddAttribute(409, "class", "nav-link");
                __builder.AddAttribute(410, "href", "javascript:void(0)");
                // CoFRate is the last friction entry, with its listitem at 404 and numbers 404 to
                // 413. The submenu closes right after it.
                __builder.AddAttribute(411, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CoFRate>("Accel/Decel Rate is Known")));
                __builder.AddAttribute(412, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(413, "\r\n                        Accel/Decel Rate is Known\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            // Whitespace frame 414 holds three newlines, one more than most separators between
            // sections. Only the text differs.
            __builder.AddMarkupContent(414, "\r\n\r\n\r\n        ");
            // Kinetic Energy and Work section, sequence 415 to 479. Its four entries start at 437,
            // 448, 459 and 470.
            __builder.OpenElement(415, "div");
            // The Kinetic Energy and Work section uses KineticEnergyWorkString and
            // KineticEnergyWorkSubMenu, which are separate from the KineticEnergyEquivalent fields
            // that drive Speed and Velocity.
            __builder.AddAttribute(416, "class", "nav-item " + KineticEnergyWorkString);
            __builder.AddAttribute(417, "role", "listitem");
            __builder.AddAttribute(418, "b-tkmrmdhir9");
            __builder.OpenElement(419, "a");
            __builder.AddAttribute(420, "class", "nav-link parent");
            __builder.AddAttribute(421, "tabindex", "0");
            __builder.AddAttribute(422, "role", "button");
            __builder.AddAttribute(423, "aria-expanded", KineticEnergyWorkSubMenu ? "true" : "false");
            // Must match the id on the Kinetic Energy and Work submenu div below.
            __builder.AddAttribute(424, "aria-controls", "navsubmenu-ke-work");
            __builder.AddAttribute(425, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => KineticEnergyWorkSubMenu = !KineticEnergyWorkSubMenu));
            __builder.AddAttribute(426, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => KineticEnergyWorkSubMenu = !KineticEnergyWorkSubMenu)));
            __builder.AddAttribute(427, "b-tkmrmdhir9");
            __builder.AddMarkupContent(428, "\r\n                Kinetic Energy and Work ");
            __builder.OpenElement(429, "span");
            __builder.AddAttribute(430, "b-tkmrmdhir9");
            __builder.AddContent(431, KineticEnergyWorkSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (KineticEnergyWorkSubMenu)
            {
                __builder.OpenElement(432, "div");
                __builder.AddAttribute(433, "class", "nav-submenu");
                __builder.AddAttribute(434, "id", "navsubmenu-ke-work");
                __builder.AddAttribute(435, "role", "list");
                __builder.AddAttribute(436, "b-tkmrmdhir9");
                __builder.OpenElement(437, "div");
                __builder.AddAttribute(438, "class", "nav-item ");
                __builder.AddAttribute(439, "role", "listitem");
                __builder.AddAttribute(440, "b-tkmrmdhir9");
                __builder.OpenComponent(441, typeof(NavLink));
                __builder.AddAttribute(442, "class", "nav-link");
                __builder.AddAttribute(443, "href", "javascript:void(0)");
                // KineticEnergy opens as "Kinetic Energy (Mass/Velocity)" and KineticEnergyS as
                // "Kinetic Energy (Speed/Weight)". The part in parentheses is the only difference
                // and belongs to the map key, so a favourite must include it to find an opener.
                __builder.AddAttribute(444, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<KineticEnergy>("Kinetic Energy (Mass/Velocity)")));
                __builder.AddAttribute(445, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(446, "\r\n                        Kinetic Energy (Mass/Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(447, "\r\n                ");
                __builder.OpenElement(448, "div");
                __builder.AddAttribute(449, "class", "nav-item ");
                __builder.AddAttribute(450, "role", "listitem");
                __builder.AddAttribute(451, "b-tkmrmdhir9");
                __builder.OpenComponent(452, typeof(NavLink));
                __builder.AddAttribute(453, "class", "nav-link");
                __builder.AddAttribute(454, "href", "javascript:void(0)");
                __builder.AddAttribute(455, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<KineticEnergyS>("Kinetic Energy (Speed/Weight)")));
                __builder.AddAttribute(456, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(457, "\r\n                        Kinetic Energy (Speed/Weight)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(458, "\r\n                ");
                __builder.OpenElement(459, "div");
                __builder.AddAttribute(460, "class", "nav-item ");
                __builder.AddAttribute(461, "role", "listitem");
                __builder.AddAttribute(462, "b-tkmrmdhir9");
                __builder.OpenComponent(463, typeof(NavLink));
                __builder.AddAttribute(464, "class", "nav-link");
                __builder.AddAttribute(465, "href", "javascript:void(0)");
                // WorkCoF opens as "Work (Sliding Work Energy)". That key and the key "Work" used
                // by the next entry are separate strings, and a lookup for one never returns the
                // other.
                __builder.AddAttribute(466, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<WorkCoF>("Work (Sliding Work Energy)")));
                __builder.AddAttribute(467, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(468, "\r\n                        Work (Sliding Work Energy)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(469, "\r\n                ");
                __builder.OpenElement(470, "div");
                __builder.AddAttribute(471, "class", "nav-item ");
                __builder.AddAttribute(472, "role", "listitem");
                __builder.AddAttribute(473, "b-tkmrmdhir9");
                __builder.OpenComponent(474, typeof(NavLink));
                __builder.AddAttribute(475, "class", "nav-link");
                __builder.AddAttribute(476, "href", "javascript:void(0)");
                // Work opens with the title "Work". Worked example: a favourite stored as "WORK"
                // matches this key under OrdinalIgnoreCase and opens Work, while the list shows
                // "WORK" and the tab reads "Work".
                __builder.AddAttribute(477, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Work>("Work")));
                __builder.AddAttribute(478, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(479, "\r\n                        Work\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(480, "\r\n\r\n        ");
            // Constant, Uniform, or Average Motion section, sequence 481 to 534. Its three entries
            // start at 503, 514 and 525.
            __builder.OpenElement(481, "div");
            // The "Constant, Uniform, or Average Motion" section is driven by the
            // ConstantUniformAverageKinematicEquations fields.
            __builder.AddAttribute(482, "class", "nav-item " + ConstantUniformAverageKinematicEquationsString);
            __builder.AddAttribute(483, "role", "listitem");
            __builder.AddAttribute(484, "b-tkmrmdhir9");
            __builder.OpenElement(485, "a");
            __builder.AddAttribute(486, "class", "nav-link parent");
            __builder.AddAttribute(487, "tabindex", "0");
            __builder.AddAttribute(488, "role", "button");
            __builder.AddAttribute(489, "aria-expanded", ConstantUniformAverageKinematicEquationsSubMenu ? "true" : "false");
            // Must match the id on the constant motion submenu div below.
            __builder.AddAttribute(490, "aria-controls", "navsubmenu-constant-motion");
            __builder.AddAttribute(491, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConstantUniformAverageKinematicEquationsSubMenu = !ConstantUniformAverageKinematicEquationsSubMenu));
            __builder.AddAttribute(492, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => ConstantUniformAverageKinematicEquationsSubMenu = !ConstantUniformAverageKinematicEquationsSubMenu)));
            __builder.AddAttribute(493, "b-tkmrmdhir9");
            __builder.AddMarkupContent(494, "\r\n                Constant, Uniform, or Average Motion ");
            __builder.OpenElement(495, "span");
            __builder.AddAttribute(496, "b-tkmrmdhir9");
            __builder.AddContent(497, ConstantUniformAverageKinematicEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (ConstantUniformAverageKinematicEquationsSubMenu)
            {
                __builder.OpenElement(498, "div");
                __builder.AddAttribute(499, "class", "nav-submenu");
                __builder.AddAttribute(500, "id", "navsubmenu-constant-motion");
                __builder.AddAttribute(501, "role", "list");
                __builder.AddAttribute(502, "b-tkmrmdhir9");
                __builder.OpenElement(503, "div");
                __builder.AddAttribute(504, "class", "nav-item ");
                __builder.AddAttribute(505, "role", "listitem");
                __builder.AddAttribute(506, "b-tkmrmdhir9");
                __builder.OpenComponent(507, typeof(NavLink));
                __builder.AddAttribute(508, "class", "nav-link");
                __builder.AddAttribute(509, "href", "javascript:void(0)");
                // VelocityConst opens as "Constant Velocity". The type name puts the quantity
                // first and the title puts it last. A favourite has to use the title form
                // "Constant Velocity", because the type name takes no part in lookup.
                __builder.AddAttribute(510, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityConst>("Constant Velocity")));
                __builder.AddAttribute(511, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(512, "\r\n                        Constant Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(513, "\r\n                ");
                __builder.OpenElement(514, "div");
                __builder.AddAttribute(515, "class", "nav-item ");
                __builder.AddAttribute(516, "role", "listitem");
                __builder.AddAttribute(517, "b-tkmrmdhir9");
                __builder.OpenComponent(518, typeof(NavLink));
                __builder.AddAttribute(519, "class", "nav-link");
                __builder.AddAttribute(520, "href", "javascript:void(0)");
                // TimeConst opens as "Constant Time", following the same type and title pattern as
                // the entry above.
                __builder.AddAttribute(521, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeConst>("Constant Time")));
                __builder.AddAttribute(522, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(523, "\r\n                        Constant Time\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(524, "\r\n                ");
                __builder.OpenElement(525, "div");
                __builder.AddAttribute(526, "class", "nav-item ");
                __builder.AddAttribute(527, "role", "listitem");
                __builder.AddAttribute(528, "b-tkmrmdhir9");
                __builder.OpenComponent(529, typeof(NavLink));
                __builder.AddAttribute(530, "class", "nav-link");
                __builder.AddAttribute(531, "href", "javascript:void(0)");
                // DistanceConst opens as "Constant Distance" and is the last entry in this
                // section, with numbers 525 to 534.
                __builder.AddAttribute(532, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceConst>("Constant Distance")));
                __builder.AddAttribute(533, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(534, "\r\n                        Constant Distance\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(535, "\r\n\r\n        ");
            // Time section, sequence 536 to 600. Its four entries start at 558, 569, 580 and 591.
            __builder.OpenElement(536, "div");
            // The section headed "Time" is driven by the TimeDistanceEquations fields. The section
            // headed "Distance" has its own DistanceEquations fields.
            __builder.AddAttribute(537, "class", "nav-item " + TimeDistanceEquationsString);
            __builder.AddAttribute(538, "role", "listitem");
            __builder.AddAttribute(539, "b-tkmrmdhir9");
            __builder.OpenElement(540, "a");
            __builder.AddAttribute(541, "class", "nav-link parent");
            __builder.AddAttribute(542, "tabindex", "0");
            __builder.AddAttribute(543, "role", "button");
            __builder.AddAttribute(544, "aria-expanded", TimeDistanceEquationsSubMenu ? "true" : "false");
            // Must match the id on the Time submenu div below.
            __builder.AddAttribute(545, "aria-controls", "navsubmenu-time");
            __builder.AddAttribute(546, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TimeDistanceEquationsSubMenu = !TimeDistanceEquationsSubMenu));
            __builder.AddAttribute(547, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => TimeDistanceEquationsSubMenu = !TimeDistanceEquationsSubMenu)));
            __builder.AddAttribute(548, "b-tkmrmdhir9");
            __builder.AddMarkupContent(549, "\r\n                Time ");
            __builder.OpenElement(550, "span");
            __builder.AddAttribute(551, "b-tkmrmdhir9");
            __builder.AddContent(552, TimeDistanceEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (TimeDistanceEquationsSubMenu)
            {
                __builder.OpenElement(553, "div");
                __builder.AddAttribute(554, "class", "nav-submenu");
                __builder.AddAttribute(555, "id", "navsubmenu-time");
                __builder.AddAttribute(556, "role", "list");
                __builder.AddAttribute(557, "b-tkmrmdhir9");
                __builder.OpenElement(558, "div");
                __builder.AddAttribute(559, "class", "nav-item ");
                __builder.AddAttribute(560, "role", "listitem");
                __builder.AddAttribute(561, "b-tkmrmdhir9");
                __builder.OpenComponent(562, typeof(NavLink));
                __builder.AddAttribute(563, "class", "nav-link");
                __builder.AddAttribute(564, "href", "javascript:void(0)");
                // TimeA's title keeps " / " with spaces, like the Acceleration / Deceleration Rate
                // key. A favourite of this calculator must keep those spaces as well.
                __builder.AddAttribute(565, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeA>("Time from Acceleration / Deceleration Rate")));
                __builder.AddAttribute(566, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(567, "\r\n                        Time from Acceleration / Deceleration Rate\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(568, "\r\n                ");
                __builder.OpenElement(569, "div");
                __builder.AddAttribute(570, "class", "nav-item ");
                __builder.AddAttribute(571, "role", "listitem");
                __builder.AddAttribute(572, "b-tkmrmdhir9");
                __builder.OpenComponent(573, typeof(NavLink));
                __builder.AddAttribute(574, "class", "nav-link");
                __builder.AddAttribute(575, "href", "javascript:void(0)");
                // TimeD opens as "Time from Distance and Friction" and TimeG below as "Time from
                // Velocity and Friction". Each title is its own map key.
                __builder.AddAttribute(576, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeD>("Time from Distance and Friction")));
                __builder.AddAttribute(577, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(578, "\r\n                        Time from Distance and Friction\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(579, "\r\n                ");
                __builder.OpenElement(580, "div");
                __builder.AddAttribute(581, "class", "nav-item ");
                __builder.AddAttribute(582, "role", "listitem");
                __builder.AddAttribute(583, "b-tkmrmdhir9");
                __builder.OpenComponent(584, typeof(NavLink));
                __builder.AddAttribute(585, "class", "nav-link");
                __builder.AddAttribute(586, "href", "javascript:void(0)");
                __builder.AddAttribute(587, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeG>("Time from Velocity and Friction")));
                __builder.AddAttribute(588, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(589, "\r\n                        Time from Velocity and Friction\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(590, "\r\n                ");
                __builder.OpenElement(591, "div");
                __builder.AddAttribute(592, "class", "nav-item ");
                __builder.AddAttribute(593, "role", "listitem");
                __builder.AddAttribute(594, "b-tkmrmdhir9");
                __builder.OpenComponent(595, typeof(NavLink));
                __builder.AddAttribute(596, "class", "nav-link");
                __builder.AddAttribute(597, "href", "javascript:void(0)");
                // TimeV is the last Time entry, with numbers 591 to 600. The other two time
                // calculators, TimeVa and TimeS, are emitted later inside the Distance submenu.
                __builder.AddAttribute(598, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeV>("Time from Change in Velocity")));
                __builder.AddAttribute(599, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(600, "\r\n                        Time from Change in Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(601, "\r\n\r\n        ");
            // Distance section, sequence 602 to 710. Its eight entries start at 624, 635, 646,
            // 657, 668, 679, 690 and 701: six distance calculators followed by two time
            // calculators.
            __builder.OpenElement(602, "div");
            // Besides its distance entries, the Distance submenu also lists two time calculators,
            // TimeVa and TimeS. Where an entry sits in this method decides only which section
            // shows it.
            __builder.AddAttribute(603, "class", "nav-item " + DistanceEquationsString);
            __builder.AddAttribute(604, "role", "listitem");
            __builder.AddAttribute(605, "b-tkmrmdhir9");
            __builder.OpenElement(606, "a");
            __builder.AddAttribute(607, "class", "nav-link parent");
            __builder.AddAttribute(608, "tabindex", "0");
            __builder.AddAttribute(609, "role", "button");
            __builder.AddAttribute(610, "aria-expanded", DistanceEquationsSubMenu ? "true" : "false");
            // Must match the id on the Distance submenu div below.
            __builder.AddAttribute(611, "aria-controls", "navsubmenu-distance");
            __builder.AddAttribute(612, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DistanceEquationsSubMenu = !DistanceEquationsSubMenu));
            __builder.AddAttribute(613, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => DistanceEquationsSubMenu = !DistanceEquationsSubMenu)));
            __builder.AddAttribute(614, "b-tkmrmdhir9");
            __builder.AddMarkupContent(615, "\r\n                Distance ");
            __builder.OpenElement(616, "span");
            __builder.AddAttribute(617, "b-tkmrmdhir9");
            __builder.AddContent(618, DistanceEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (DistanceEquationsSubMenu)
            {
                __builder.OpenElement(619, "div");
                __builder.AddAttribute(620, "class", "nav-submenu");
                __builder.AddAttribute(621, "id", "navsubmenu-distance");
                __builder.AddAttribute(622, "role", "list");
                __builder.AddAttribute(623, "b-tkmrmdhir9");
                __builder.OpenElement(624, "div");
                __builder.AddAttribute(625, "class", "nav-item ");
                __builder.AddAttribute(626, "role", "listitem");
                __builder.AddAttribute(627, "b-tkmrmdhir9");
                __builder.OpenComponent(628, typeof(NavLink));
                __builder.AddAttribute(629, "class", "nav-link");
                __builder.AddAttribute(630, "href", "javascript:void(0)");
                // Distance opens as "Distance to Stop" and DistanceV below as "Distance to Stop
                // from Velocity". The first key is a prefix of the second, but whole-key lookup
                // keeps them apart.
                __builder.AddAttribute(631, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Distance>("Distance to Stop")));
                __builder.AddAttribute(632, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(633, "\r\n                        Distance to Stop\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(634, "\r\n                ");
                __builder.OpenElement(635, "div");
                __builder.AddAttribute(636, "class", "nav-item ");
                __builder.AddAttribute(637, "role", "listitem");
                __builder.AddAttribute(638, "b-tkmrmdhir9");
                __builder.OpenComponent(639, typeof(NavLink));
                __builder.AddAttribute(640, "class", "nav-link");
                __builder.AddAttribute(641, "href", "javascript:void(0)");
                __builder.AddAttribute(642, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceV>("Distance to Stop from Velocity")));
                __builder.AddAttribute(643, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(644, "\r\n                        Distance to Stop from Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(645, "\r\n                ");
                __builder.OpenElement(646, "div");
                __builder.AddAttribute(647, "class", "nav-item ");
                __builder.AddAttribute(648, "role", "listitem");
                __builder.AddAttribute(649, "b-tkmrmdhir9");
                __builder.OpenComponent(650, typeof(NavLink));
                __builder.AddAttribute(651, "class", "nav-link");
                __builder.AddAttribute(652, "href", "javascript:void(0)");
                // DistanceT opens as "Distance from Acceleration and Time" and DistanceAT below as
                // "Distance from Friction and Time". Each type is tied to its title only here and
                // in the map, so edit both places together.
                __builder.AddAttribute(653, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceT>("Distance from Acceleration and Time")));
                __builder.AddAttribute(654, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(655, "\r\n                        Distance from Acceleration and Time\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(656, "\r\n                ");
                __builder.OpenElement(657, "div");
                __builder.AddAttribute(658, "class", "nav-item ");
                __builder.AddAttribute(659, "role", "listitem");
                __builder.AddAttribute(660, "b-tkmrmdhir9");
                __builder.OpenComponent(661, typeof(NavLink));
                __builder.AddAttribute(662, "class", "nav-link");
                __builder.AddAttribute(663, "href", "javascript:void(0)");
                __builder.AddAttribute(664, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceAT>("Distance from Friction and Time")));
                __builder.AddAttribute(665, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(666, "\r\n                        Distance from Friction and Time\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(667, "\r\n                ");
                __builder.OpenElement(668, "div");
                __builder.AddAttribute(669, "class", "nav-item ");
                __builder.AddAttribute(670, "role", "listitem");
                __builder.AddAttribute(671, "b-tkmrmdhir9");
                __builder.OpenComponent(672, typeof(NavLink));
                __builder.AddAttribute(673, "class", "nav-link");
                __builder.AddAttribute(674, "href", "javascript:void(0)");
                // DistanceVa and DistanceVt below differ in their titles only by "Acceleration"
                // and "Friction". Each title matches its own map key.
                __builder.AddAttribute(675, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceVa>("Distance from Velocity, Acceleration and Time")));
                __builder.AddAttribute(676, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(677, "\r\n                        Distance from Velocity, Acceleration and Time\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(678, "\r\n                ");
                __builder.OpenElement(679, "div");
                __builder.AddAttribute(680, "class", "nav-item ");
                __builder.AddAttribute(681, "role", "listitem");
                __builder.AddAttribute(682, "b-tkmrmdhir9");
                __builder.OpenComponent(683, typeof(NavLink));
                __builder.AddAttribute(684, "class", "nav-link");
                __builder.AddAttribute(685, "href", "javascript:void(0)");
                __builder.AddAttribute(686, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceVt>("Distance from Velocity, Friction and Time")));
                __builder.AddAttribute(687, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(688, "\r\n                        Distance from Velocity, Friction and Time\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(689, "\r\n                ");
                __builder.OpenElement(690, "div");
                __builder.AddAttribute(691, "class", "nav-item ");
                __builder.AddAttribute(692, "role", "listitem");
                __builder.AddAttribute(693, "b-tkmrmdhir9");
                __builder.OpenComponent(694, typeof(NavLink));
                __builder.AddAttribute(695, "class", "nav-link");
                __builder.AddAttribute(696, "href", "javascript:void(0)");
                // This time calculator sits under Distance, not under the Time section. Moving it
                // changes only the menu placement and its sequence numbers.
                __builder.AddAttribute(697, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeVa>("Time from CyneNia and Acceleration")));
                __builder.AddAttribute(698, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(699, "\r\n                        Time from CyneNia and Acceleration\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(700, "\r\n                ");
                __builder.OpenElement(701, "div");
                __builder.AddAttribute(702, "class", "nav-item ");
                __builder.AddAttribute(703, "role", "listitem");
                __builder.AddAttribute(704, "b-tkmrmdhir9");
                __builder.OpenComponent(705, typeof(NavLink));
                __builder.AddAttribute(706, "class", "nav-link");
                __builder.AddAttribute(707, "href", "javascript:void(0)");
                // TimeS opens as "Time from Speed Change and Friction" from inside the Distance
                // submenu. It is the last entry here, with numbers 701 to 710.
                __builder.AddAttribute(708, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TimeS>("Time from Speed Change and Friction")));
                __builder.AddAttribute(709, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(710, "\r\n                        Time from Speed Change and Friction\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(711, "\r\n\r\n        ");
            // Critical Speed section, sequence 712 to 787. Its five entries start at 734, 745,
            // 756, 767 and 778.
            __builder.OpenElement(712, "div");
            // The Critical Speed section uses the CriticalSpeedFormulas fields.
            __builder.AddAttribute(713, "class", "nav-item " + CriticalSpeedFormulasString);
            __builder.AddAttribute(714, "role", "listitem");
            __builder.AddAttribute(715, "b-tkmrmdhir9");
            __builder.OpenElement(716, "a");
            __builder.AddAttribute(717, "class", "nav-link parent");
            __builder.AddAttribute(718, "tabindex", "0");
            __builder.AddAttribute(719, "role", "button");
            __builder.AddAttribute(720, "aria-expanded", CriticalSpeedFormulasSubMenu ? "true" : "false");
            // Must match the id on the Critical Speed submenu div below.
            __builder.AddAttribute(721, "aria-controls", "navsubmenu-critical-speed");
            __builder.AddAttribute(722, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CriticalSpeedFormulasSubMenu = !CriticalSpeedFormulasSubMenu));
            __builder.AddAttribute(723, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => CriticalSpeedFormulasSubMenu = !CriticalSpeedFormulasSubMenu)));
            __builder.AddAttribute(724, "b-tkmrmdhir9");
            __builder.AddMarkupContent(725, "\r\n                Critical Speed ");
            __builder.OpenElement(726, "span");
            __builder.AddAttribute(727, "b-tkmrmdhir9");
            __builder.AddContent(728, CriticalSpeedFormulasSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (CriticalSpeedFormulasSubMenu)
            {
                __builder.OpenElement(729, "div");
                __builder.AddAttribute(730, "class", "nav-submenu");
                __builder.AddAttribute(731, "id", "navsubmenu-critical-speed");
                __builder.AddAttribute(732, "role", "list");
                __builder.AddAttribute(733, "b-tkmrmdhir9");
                __builder.OpenElement(734, "div");
                __builder.AddAttribute(735, "class", "nav-item ");
                __builder.AddAttribute(736, "role", "listitem");
                __builder.AddAttribute(737, "b-tkmrmdhir9");
                __builder.OpenComponent(738, typeof(NavLink));
                __builder.AddAttribute(739, "class", "nav-link");
                __builder.AddAttribute(740, "href", "javascript:void(0)");
                // RadiusOfCircle opens as "Radius of Circle". Lookup goes through that title key,
                // so the type name plays no part in matching a favourite.
                __builder.AddAttribute(741, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<RadiusOfCircle>("Radius of Circle")));
                __builder.AddAttribute(742, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(743, "\r\n                        Radius of Circle\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(744, "\r\n                ");
                __builder.OpenElement(745, "div");
                __builder.AddAttribute(746, "class", "nav-item ");
                __builder.AddAttribute(747, "role", "listitem");
                __builder.AddAttribute(748, "b-tkmrmdhir9");
                __builder.OpenComponent(749, typeof(NavLink));
                __builder.AddAttribute(750, "class", "nav-link");
                __builder.AddAttribute(751, "href", "javascript:void(0)");
                // SpeedCs opens as "Speed Critical Speed" and VelocityCs below as "Velocity
                // Critical Speed". The two differ only in their first word.
                __builder.AddAttribute(752, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedCs>("Speed Critical Speed")));
                __builder.AddAttribute(753, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(754, "\r\n                        Speed Critical Speed\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(755, "\r\n                ");
                __builder.OpenElement(756, "div");
                __builder.AddAttribute(757, "class", "nav-item ");
                __builder.AddAttribute(758, "role", "listitem");
                __builder.AddAttribute(759, "b-tkmrmdhir9");
                __builder.OpenComponent(760, typeof(NavLink));
                __builder.AddAttribute(761, "class", "nav-link");
                __builder.AddAttribute(762, "href", "javascript:void(0)");
                __builder.AddAttribute(763, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityCs>("Velocity Critical Speed")));
                __builder.AddAttribute(764, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(765, "\r\n                        Velocity Critical Speed\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(766, "\r\n                ");
                __builder.OpenElement(767, "div");
                __builder.AddAttribute(768, "class", "nav-item ");
                __builder.AddAttribute(769, "role", "listitem");
                __builder.AddAttribute(770, "b-tkmrmdhir9");
                __builder.OpenComponent(771, typeof(NavLink));
                __builder.AddAttribute(772, "class", "nav-link");
                __builder.AddAttribute(773, "href", "javascript:void(0)");
                // SpeedSe and VelocitySe below use titles ending in "with Superelevation". These
                // are different keys from "Superelevation", which opens the Superelevation type in
                // the Grade and Superelevation section.
                __builder.AddAttribute(774, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedSe>("Speed with Superelevation")));
                __builder.AddAttribute(775, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(776, "\r\n                        Speed with Superelevation\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(777, "\r\n                ");
                __builder.OpenElement(778, "div");
                __builder.AddAttribute(779, "class", "nav-item ");
                __builder.AddAttribute(780, "role", "listitem");
                __builder.AddAttribute(781, "b-tkmrmdhir9");
                __builder.OpenComponent(782, typeof(NavLink));
                __builder.AddAttribute(783, "class", "nav-link");
                __builder.AddAttribute(784, "href", "javascript:void(0)");
                // VelocitySe is the last Critical Speed entry, with numbers 778 to 787.
                __builder.AddAttribute(785, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocitySe>("Velocity with Superelevation")));
                __builder.AddAttribute(786, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(787, "\r\n                        Velocity with Superelevation\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(788, "\r\n\r\n        ");
            // Airborne section, sequence 789 to 886. Its seven entries start at 811, 822, 833,
            // 844, 855, 866 and 877.
            __builder.OpenElement(789, "div");
            // The Airborne section uses the AirborneEquations fields.
            __builder.AddAttribute(790, "class", "nav-item " + AirborneEquationsString);
            __builder.AddAttribute(791, "role", "listitem");
            __builder.AddAttribute(792, "b-tkmrmdhir9");
            __builder.OpenElement(793, "a");
            __builder.AddAttribute(794, "class", "nav-link parent");
            __builder.AddAttribute(795, "tabindex", "0");
            __builder.AddAttribute(796, "role", "button");
            __builder.AddAttribute(797, "aria-expanded", AirborneEquationsSubMenu ? "true" : "false");
            // Must match the id on the Airborne submenu div below.
            __builder.AddAttribute(798, "aria-controls", "navsubmenu-airborne");
            __builder.AddAttribute(799, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AirborneEquationsSubMenu = !AirborneEquationsSubMenu));
            __builder.AddAttribute(800, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => AirborneEquationsSubMenu = !AirborneEquationsSubMenu)));
            __builder.AddAttribute(801, "b-tkmrmdhir9");
            __builder.AddMarkupContent(802, "\r\n                Airborne ");
            __builder.OpenElement(803, "span");
            __builder.AddAttribute(804, "b-tkmrmdhir9");
            __builder.AddContent(805, AirborneEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (AirborneEquationsSubMenu)
            {
                __builder.OpenElement(806, "div");
                __builder.AddAttribute(807, "class", "nav-submenu");
                __builder.AddAttribute(808, "id", "navsubmenu-airborne");
                __builder.AddAttribute(809, "role", "list");
                __builder.AddAttribute(810, "b-tkmrmdhir9");
                __builder.OpenElement(811, "div");
                __builder.AddAttribute(812, "class", "nav-item ");
                __builder.AddAttribute(813, "role", "listitem");
                __builder.AddAttribute(814, "b-tkmrmdhir9");
                __builder.OpenComponent(815, typeof(NavLink));
                __builder.AddAttribute(816, "class", "nav-link");
                __builder.AddAttribute(817, "href", "javascript:void(0)");
                // SpeedAir opens as "Speed Airborne". VelocityAir, SpeedFall and VelocityFall
                // follow in the same pattern, a speed entry followed by its velocity entry.
                __builder.AddAttribute(818, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedAir>("Speed Airborne")));
                __builder.AddAttribute(819, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(820, "\r\n                        Speed Airborne\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(821, "\r\n                ");
                __builder.OpenElement(822, "div");
                __builder.AddAttribute(823, "class", "nav-item ");
                __builder.AddAttribute(824, "role", "listitem");
                __builder.AddAttribute(825, "b-tkmrmdhir9");
                __builder.OpenComponent(826, typeof(NavLink));
                __builder.AddAttribute(827, "class", "nav-link");
                __builder.AddAttribute(828, "href", "javascript:void(0)");
                __builder.AddAttribute(829, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityAir>("Velocity Airborne")));
                __builder.AddAttribute(830, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(831, "\r\n                        Velocity Airborne\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(832, "\r\n                ");
                __builder.OpenElement(833, "div");
                __builder.AddAttribute(834, "class", "nav-item ");
                __builder.AddAttribute(835, "role", "listitem");
                __builder.AddAttribute(836, "b-tkmrmdhir9");
                __builder.OpenComponent(837, typeof(NavLink));
                __builder.AddAttribute(838, "class", "nav-link");
                __builder.AddAttribute(839, "href", "javascript:void(0)");
                __builder.AddAttribute(840, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedFall>("Speed Fall")));
                __builder.AddAttribute(841, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(842, "\r\n                        Speed Fall\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(843, "\r\n                ");
                __builder.OpenElement(844, "div");
                __builder.AddAttribute(845, "class", "nav-item ");
                __builder.AddAttribute(846, "role", "listitem");
                __builder.AddAttribute(847, "b-tkmrmdhir9");
                __builder.OpenComponent(848, typeof(NavLink));
                __builder.AddAttribute(849, "class", "nav-link");
                __builder.AddAttribute(850, "href", "javascript:void(0)");
                __builder.AddAttribute(851, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityFall>("Velocity Fall")));
                __builder.AddAttribute(852, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(853, "\r\n                        Velocity Fall\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(854, "\r\n                ");
                __builder.OpenElement(855, "div");
                __builder.AddAttribute(856, "class", "nav-item ");
                __builder.AddAttribute(857, "role", "listitem");
                __builder.AddAttribute(858, "b-tkmrmdhir9");
                __builder.OpenComponent(859, typeof(NavLink));
                __builder.AddAttribute(860, "class", "nav-link");
                __builder.AddAttribute(861, "href", "javascript:void(0)");
                // SpeedAirLevel opens as "Speed Airborne Level". The key "Speed Airborne" is a
                // prefix of it, and whole-key lookup keeps the two apart.
                __builder.AddAttribute(862, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedAirLevel>("Speed Airborne Level")));
                __builder.AddAttribute(863, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(864, "\r\n                        Speed Airborne Level\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(865, "\r\n                ");
                __builder.OpenElement(866, "div");
                __builder.AddAttribute(867, "class", "nav-item ");
                __builder.AddAttribute(868, "role", "listitem");
                __builder.AddAttribute(869, "b-tkmrmdhir9");
                __builder.OpenComponent(870, typeof(NavLink));
                __builder.AddAttribute(871, "class", "nav-link");
                __builder.AddAttribute(872, "href", "javascript:void(0)");
                __builder.AddAttribute(873, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityAirLevel>("Velocity Airborne Level")));
                __builder.AddAttribute(874, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(875, "\r\n                        Velocity Airborne Level\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(876, "\r\n                ");
                __builder.OpenElement(877, "div");
                __builder.AddAttribute(878, "class", "nav-item ");
                __builder.AddAttribute(879, "role", "listitem");
                __builder.AddAttribute(880, "b-tkmrmdhir9");
                __builder.OpenComponent(881, typeof(NavLink));
                __builder.AddAttribute(882, "class", "nav-link");
                __builder.AddAttribute(883, "href", "javascript:void(0)");
                // Apogee is the only entry in this section without a speed or velocity partner,
                // and it is the last one, with numbers 877 to 886.
                __builder.AddAttribute(884, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Apogee>("Apogee")));
                __builder.AddAttribute(885, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(886, "\r\n                        Apogee\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(887, "\r\n\r\n        ");
            // Miscellaneous Equations section, sequence 888 to 905. Its header is built like the
            // others, but its open branch emits one markup frame instead of a submenu div with
            // entries.
            __builder.OpenElement(888, "div");
            // MiscellaneousEquationsString adds "open" to the class while
            // MiscellaneousEquationsSubMenu is true. This listitem therefore gets the open class
            // even though its submenu holds no links.
            __builder.AddAttribute(889, "class", "nav-item " + MiscellaneousEquationsString);
            __builder.AddAttribute(890, "role", "listitem");
            __builder.AddAttribute(891, "b-tkmrmdhir9");
            __builder.OpenElement(892, "a");
            __builder.AddAttribute(893, "class", "nav-link parent");
            __builder.AddAttribute(894, "tabindex", "0");
            __builder.AddAttribute(895, "role", "button");
            __builder.AddAttribute(896, "aria-expanded", MiscellaneousEquationsSubMenu ? "true" : "false");
            // The id this value refers to is not set through AddAttribute. It is written inside
            // the markup string emitted when the section is open, so keeping the pairing means
            // editing that string together with this value.
            __builder.AddAttribute(897, "aria-controls", "navsubmenu-misc");
            // The click flips MiscellaneousEquationsSubMenu. On the next render the sign changes
            // and the submenu markup is either emitted or left out.
            __builder.AddAttribute(898, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MiscellaneousEquationsSubMenu = !MiscellaneousEquationsSubMenu));
            __builder.AddAttribute(899, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => MiscellaneousEquationsSubMenu = !MiscellaneousEquationsSubMenu)));
            __builder.AddAttribute(900, "b-tkmrmdhir9");
            __builder.AddMarkupContent(901, "\r\n                Miscellaneous Equations ");
            __builder.OpenElement(902, "span");
            __builder.AddAttribute(903, "b-tkmrmdhir9");
            // The sign reads "-" while the section is open, the same as in every other section,
            // although opening this one shows no entries.
            __builder.AddContent(904, MiscellaneousEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            // With the flag true, one markup frame is added, and with it false nothing is added.
            // Either way, the CloseElement after the if closes this section's listitem.
            if (MiscellaneousEquationsSubMenu)
            {
                // The whole submenu is a single markup frame. The class, id, role and scope
                // attribute are written inside the string, and the div has no children, so the
                // open section shows an empty list. A markup frame is not an element opened on the
                // builder, so no CloseElement pairs with this call. Adding links means swapping
                // this frame for an OpenElement block with its own sequence numbers.
                __builder.AddMarkupContent(905, "<div class=\"nav-submenu\" id=\"navsubmenu-misc\" role=\"list\" b-tkmrmdhir9></div>");
            }
            // Closes the Miscellaneous Equations listitem. The open branch opened no element, so
            // this is the only close the section needs in either state.
            __builder.CloseElement();
            __builder.AddMarkupContent(906, "\r\n\r\n        ");
            // Angle and Percent of Grade Conversions section, sequence 907 to 949. Its two entries
            // start at 929 and 940.
            __builder.OpenElement(907, "div");
            // The Angle and Percent of Grade Conversions section uses the
            // AnglePercentGradeConversions fields. These are separate from the Grade and
            // Superelevation section above.
            __builder.AddAttribute(908, "class", "nav-item " + AnglePercentGradeConversionsString);
            __builder.AddAttribute(909, "role", "listitem");
            __builder.AddAttribute(910, "b-tkmrmdhir9");
            __builder.OpenElement(911, "a");
            __builder.AddAttribute(912, "class", "nav-link parent");
            __builder.AddAttribute(913, "tabindex", "0");
            __builder.AddAttribute(914, "role", "button");
            __builder.AddAttribute(915, "aria-expanded", AnglePercentGradeConversionsSubMenu ? "true" : "false");
            // Must match the id on the angle and grade submenu div below.
            __builder.AddAttribute(916, "aria-controls", "navsubmenu-angle-grade");
            __builder.AddAttribute(917, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AnglePercentGradeConversionsSubMenu = !AnglePercentGradeConversionsSubMenu));
            __builder.AddAttribute(918, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => AnglePercentGradeConversionsSubMenu = !AnglePercentGradeConversionsSubMenu)));
            __builder.AddAttribute(919, "b-tkmrmdhir9");
            __builder.AddMarkupContent(920, "\r\n                Angle and Percent of Grade Conversions ");
            __builder.OpenElement(921, "span");
            __builder.AddAttribute(922, "b-tkmrmdhir9");
            __builder.AddContent(923, AnglePercentGradeConversionsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (AnglePercentGradeConversionsSubMenu)
            {
                __builder.OpenElement(924, "div");
                __builder.AddAttribute(925, "class", "nav-submenu");
                __builder.AddAttribute(926, "id", "navsubmenu-angle-grade");
                __builder.AddAttribute(927, "role", "list");
                __builder.AddAttribute(928, "b-tkmrmdhir9");
                __builder.OpenElement(929, "div");
                __builder.AddAttribute(930, "class", "nav-item ");
                __builder.AddAttribute(931, "role", "listitem");
                __builder.AddAttribute(932, "b-tkmrmdhir9");
                __builder.OpenComponent(933, typeof(NavLink));
                __builder.AddAttribute(934, "class", "nav-link");
                __builder.AddAttribute(935, "href", "javascript:void(0)");
                // GradeAngleDegrees opens as "Grade Angle in Degrees" and GradePercent below as
                // "Grade Percent". Both keys start with "Grade" but match only as whole strings.
                __builder.AddAttribute(936, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<GradeAngleDegrees>("Grade Angle in Degrees")));
                __builder.AddAttribute(937, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(938, "\r\n                        Grade Angle in Degrees\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(939, "\r\n                ");
                __builder.OpenElement(940, "div");
                __builder.AddAttribute(941, "class", "nav-item ");
                __builder.AddAttribute(942, "role", "listitem");
                __builder.AddAttribute(943, "b-tkmrmdhir9");
                __builder.OpenComponent(944, typeof(NavLink));
                __builder.AddAttribute(945, "class", "nav-link");
                __builder.AddAttribute(946, "href", "javascript:void(0)");
                // GradePercent is the last entry here, with numbers 940 to 949.
                __builder.AddAttribute(947, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<GradePercent>("Grade Percent")));
                __builder.AddAttribute(948, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(949, "\r\n                        Grade Percent\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(950, "\r\n\r\n        ");
            // Swerve to Avoid section, sequence 951 to 1015. Its four entries start at 973, 984,
            // 995 and 1006.
            __builder.OpenElement(951, "div");
            // The Swerve to Avoid section uses the SwerveAvoidEquation fields. It lists the roll
            // calculators as well as the swerve distance calculator.
            __builder.AddAttribute(952, "class", "nav-item " + SwerveAvoidEquationString);
            __builder.AddAttribute(953, "role", "listitem");
            __builder.AddAttribute(954, "b-tkmrmdhir9");
            __builder.OpenElement(955, "a");
            __builder.AddAttribute(956, "class", "nav-link parent");
            __builder.AddAttribute(957, "tabindex", "0");
            __builder.AddAttribute(958, "role", "button");
            __builder.AddAttribute(959, "aria-expanded", SwerveAvoidEquationSubMenu ? "true" : "false");
            // Must match the id on the Swerve submenu div below.
            __builder.AddAttribute(960, "aria-controls", "navsubmenu-swerve");
            __builder.AddAttribute(961, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SwerveAvoidEquationSubMenu = !SwerveAvoidEquationSubMenu));
            __builder.AddAttribute(962, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => SwerveAvoidEquationSubMenu = !SwerveAvoidEquationSubMenu)));
            __builder.AddAttribute(963, "b-tkmrmdhir9");
            __builder.AddMarkupContent(964, "\r\n                Swerve to Avoid (Lane Change) ");
            __builder.OpenElement(965, "span");
            __builder.AddAttribute(966, "b-tkmrmdhir9");
            __builder.AddContent(967, SwerveAvoidEquationSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (SwerveAvoidEquationSubMenu)
            {
                __builder.OpenElement(968, "div");
                __builder.AddAttribute(969, "class", "nav-submenu");
                __builder.AddAttribute(970, "id", "navsubmenu-swerve");
                __builder.AddAttribute(971, "role", "list");
                __builder.AddAttribute(972, "b-tkmrmdhir9");
                __builder.OpenElement(973, "div");
                __builder.AddAttribute(974, "class", "nav-item ");
                __builder.AddAttribute(975, "role", "listitem");
                __builder.AddAttribute(976, "b-tkmrmdhir9");
                __builder.OpenComponent(977, typeof(NavLink));
                __builder.AddAttribute(978, "class", "nav-link");
                __builder.AddAttribute(979, "href", "javascript:void(0)");
                // DistanceSwerve opens as "Distance to Swerve". Its key begins with "Distance to",
                // like "Distance to Stop", but whole-key lookup keeps the two apart.
                __builder.AddAttribute(980, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DistanceSwerve>("Distance to Swerve")));
                __builder.AddAttribute(981, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(982, "\r\n                        Distance to Swerve\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(983, "\r\n                ");
                __builder.OpenElement(984, "div");
                __builder.AddAttribute(985, "class", "nav-item ");
                __builder.AddAttribute(986, "role", "listitem");
                __builder.AddAttribute(987, "b-tkmrmdhir9");
                __builder.OpenComponent(988, typeof(NavLink));
                __builder.AddAttribute(989, "class", "nav-link");
                __builder.AddAttribute(990, "href", "javascript:void(0)");
                // PropensityToRoll opens as "Propensity to Roll". The two entries after it open
                // VelocityRoll and VelocityRollProp, whose titles differ only in the source named
                // in parentheses.
                __builder.AddAttribute(991, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<PropensityToRoll>("Propensity to Roll")));
                __builder.AddAttribute(992, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(993, "\r\n                        Propensity to Roll\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(994, "\r\n                ");
                __builder.OpenElement(995, "div");
                __builder.AddAttribute(996, "class", "nav-item ");
                __builder.AddAttribute(997, "role", "listitem");
                __builder.AddAttribute(998, "b-tkmrmdhir9");
                __builder.OpenComponent(999, typeof(NavLink));
                __builder.AddAttribute(1000, "class", "nav-link");
                __builder.AddAttribute(1001, "href", "javascript:void(0)");
                __builder.AddAttribute(1002, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityRoll>("Velocity to Roll (from Propensity)")));
                __builder.AddAttribute(1003, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1004, "\r\n                        Velocity to Roll (from Propensity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1005, "\r\n                ");
                __builder.OpenElement(1006, "div");
                __builder.AddAttribute(1007, "class", "nav-item ");
                __builder.AddAttribute(1008, "role", "listitem");
                __builder.AddAttribute(1009, "b-tkmrmdhir9");
                __builder.OpenComponent(1010, typeof(NavLink));
                __builder.AddAttribute(1011, "class", "nav-link");
                __builder.AddAttribute(1012, "href", "javascript:void(0)");
                // VelocityRollProp opens as "Velocity to Roll (from Track/CG)", and VelocityRoll
                // above opens as "Velocity to Roll (from Propensity)". The type whose name
                // contains "Prop" is paired with the Track/CG title, so identify these entries by
                // title, not by type name, when editing.
                __builder.AddAttribute(1013, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityRollProp>("Velocity to Roll (from Track/CG)")));
                __builder.AddAttribute(1014, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1015, "\r\n                        Velocity to Roll (from Track/CG)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1016, "\r\n\r\n        ");
            // Pedestrian and Bicycle section, sequence 1017 to 1136. Its nine entries start at
            // 1039, 1050, 1061, 1072, 1083, 1094, 1105, 1116 and 1127.
            __builder.OpenElement(1017, "div");
            // The Pedestrian and Bicycle section uses the PedestrianBicycleEquations fields and
            // has the longest submenu in the menu.
            __builder.AddAttribute(1018, "class", "nav-item " + PedestrianBicycleEquationsString);
            __builder.AddAttribute(1019, "role", "listitem");
            __builder.AddAttribute(1020, "b-tkmrmdhir9");
            __builder.OpenElement(1021, "a");
            __builder.AddAttribute(1022, "class", "nav-link parent");
            __builder.AddAttribute(1023, "tabindex", "0");
            __builder.AddAttribute(1024, "role", "button");
            __builder.AddAttribute(1025, "aria-expanded", PedestrianBicycleEquationsSubMenu ? "true" : "false");
            // Must match the id on the Pedestrian and Bicycle submenu div below.
            __builder.AddAttribute(1026, "aria-controls", "navsubmenu-pedestrian-bicycle");
            __builder.AddAttribute(1027, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PedestrianBicycleEquationsSubMenu = !PedestrianBicycleEquationsSubMenu));
            __builder.AddAttribute(1028, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => PedestrianBicycleEquationsSubMenu = !PedestrianBicycleEquationsSubMenu)));
            __builder.AddAttribute(1029, "b-tkmrmdhir9");
            __builder.AddMarkupContent(1030, "\r\n                Pedestrian and Bicycle Equations ");
            __builder.OpenElement(1031, "span");
            __builder.AddAttribute(1032, "b-tkmrmdhir9");
            __builder.AddContent(1033, PedestrianBicycleEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (PedestrianBicycleEquationsSubMenu)
            {
                __builder.OpenElement(1034, "div");
                __builder.AddAttribute(1035, "class", "nav-submenu");
                __builder.AddAttribute(1036, "id", "navsubmenu-pedestrian-bicycle");
                __builder.AddAttribute(1037, "role", "list");
                __builder.AddAttribute(1038, "b-tkmrmdhir9");
                __builder.OpenElement(1039, "div");
                __builder.AddAttribute(1040, "class", "nav-item ");
                __builder.AddAttribute(1041, "role", "listitem");
                __builder.AddAttribute(1042, "b-tkmrmdhir9");
                __builder.OpenComponent(1043, typeof(NavLink));
                __builder.AddAttribute(1044, "class", "nav-link");
                __builder.AddAttribute(1045, "href", "javascript:void(0)");
                // The title and map key are "Speed from Angle", but the label below reads "Speed
                // Angle". The Favorites list shows the stored name, so the same calculator can
                // read "Speed Angle" here and "Speed from Angle" there and on its tab.
                __builder.AddAttribute(1046, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedAngle>("Speed from Angle")));
                __builder.AddAttribute(1047, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1048, "\r\n                        Speed Angle\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1049, "\r\n                ");
                __builder.OpenElement(1050, "div");
                __builder.AddAttribute(1051, "class", "nav-item ");
                __builder.AddAttribute(1052, "role", "listitem");
                __builder.AddAttribute(1053, "b-tkmrmdhir9");
                __builder.OpenComponent(1054, typeof(NavLink));
                __builder.AddAttribute(1055, "class", "nav-link");
                __builder.AddAttribute(1056, "href", "javascript:void(0)");
                // SpeedMaximum opens as "Maximum Speed" and SpeedMinimum below as "Minimum Speed".
                // The titles put the adjective first and the type names put it last.
                __builder.AddAttribute(1057, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedMaximum>("Maximum Speed")));
                __builder.AddAttribute(1058, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1059, "\r\n                        Maximum Speed\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1060, "\r\n                ");
                __builder.OpenElement(1061, "div");
                __builder.AddAttribute(1062, "class", "nav-item ");
                __builder.AddAttribute(1063, "role", "listitem");
                __builder.AddAttribute(1064, "b-tkmrmdhir9");
                __builder.OpenComponent(1065, typeof(NavLink));
                __builder.AddAttribute(1066, "class", "nav-link");
                __builder.AddAttribute(1067, "href", "javascript:void(0)");
                __builder.AddAttribute(1068, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedMinimum>("Minimum Speed")));
                __builder.AddAttribute(1069, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1070, "\r\n                        Minimum Speed\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1071, "\r\n                ");
                __builder.OpenElement(1072, "div");
                __builder.AddAttribute(1073, "class", "nav-item ");
                __builder.AddAttribute(1074, "role", "listitem");
                __builder.AddAttribute(1075, "b-tkmrmdhir9");
                __builder.OpenComponent(1076, typeof(NavLink));
                __builder.AddAttribute(1077, "class", "nav-link");
                __builder.AddAttribute(1078, "href", "javascript:void(0)");
                // VelocityAngle, VelocityMaximum and VelocityMinimum follow the three speed
                // entries above. Here the label reads "Velocity from Angle", the same as its
                // title.
                __builder.AddAttribute(1079, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityAngle>("Velocity from Angle")));
                __builder.AddAttribute(1080, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1081, "\r\n                        Velocity from Angle\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1082, "\r\n                ");
                __builder.OpenElement(1083, "div");
                __builder.AddAttribute(1084, "class", "nav-item ");
                __builder.AddAttribute(1085, "role", "listitem");
                __builder.AddAttribute(1086, "b-tkmrmdhir9");
                __builder.OpenComponent(1087, typeof(NavLink));
                __builder.AddAttribute(1088, "class", "nav-link");
                __builder.AddAttribute(1089, "href", "javascript:void(0)");
                __builder.AddAttribute(1090, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityMaximum>("Maximum Velocity")));
                __builder.AddAttribute(1091, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1092, "\r\n                        Maximum Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1093, "\r\n                ");
                __builder.OpenElement(1094, "div");
                __builder.AddAttribute(1095, "class", "nav-item ");
                __builder.AddAttribute(1096, "role", "listitem");
                __builder.AddAttribute(1097, "b-tkmrmdhir9");
                __builder.OpenComponent(1098, typeof(NavLink));
                __builder.AddAttribute(1099, "class", "nav-link");
                __builder.AddAttribute(1100, "href", "javascript:void(0)");
                __builder.AddAttribute(1101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<VelocityMinimum>("Minimum Velocity")));
                __builder.AddAttribute(1102, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1103, "\r\n                        Minimum Velocity\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1104, "\r\n                ");
                __builder.OpenElement(1105, "div");
                __builder.AddAttribute(1106, "class", "nav-item ");
                __builder.AddAttribute(1107, "role", "listitem");
                __builder.AddAttribute(1108, "b-tkmrmdhir9");
                __builder.OpenComponent(1109, typeof(NavLink));
                __builder.AddAttribute(1110, "class", "nav-link");
                __builder.AddAttribute(1111, "href", "javascript:void(0)");
                // SpeedHorizontal opens as "Horizontal Speed" and SpeedVertical below as "Vertical
                // Speed". As with the maximum and minimum entries, the title puts the adjective
                // first.
                __builder.AddAttribute(1112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedHorizontal>("Horizontal Speed")));
                __builder.AddAttribute(1113, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1114, "\r\n                        Horizontal Speed\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1115, "\r\n                ");
                __builder.OpenElement(1116, "div");
                __builder.AddAttribute(1117, "class", "nav-item ");
                __builder.AddAttribute(1118, "role", "listitem");
                __builder.AddAttribute(1119, "b-tkmrmdhir9");
                __builder.OpenComponent(1120, typeof(NavLink));
                __builder.AddAttribute(1121, "class", "nav-link");
                __builder.AddAttribute(1122, "href", "javascript:void(0)");
                __builder.AddAttribute(1123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedVertical>("Vertical Speed")));
                __builder.AddAttribute(1124, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1125, "\r\n                        Vertical Speed\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1126, "\r\n                ");
                __builder.OpenElement(1127, "div");
                __builder.AddAttribute(1128, "class", "nav-item ");
                __builder.AddAttribute(1129, "role", "listitem");
                __builder.AddAttribute(1130, "b-tkmrmdhir9");
                __builder.OpenComponent(1131, typeof(NavLink));
                __builder.AddAttribute(1132, "class", "nav-link");
                __builder.AddAttribute(1133, "href", "javascript:void(0)");
                // ProjectionEfficiency is the last Pedestrian and Bicycle entry, with numbers 1127
                // to 1136.
                __builder.AddAttribute(1134, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<ProjectionEfficiency>("Projection Efficiency")));
                __builder.AddAttribute(1135, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1136, "\r\n                        Projection Efficiency\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1137, "\r\n\r\n        ");
            // Motorcycle section, sequence 1138 to 1224. Its six entries start at 1160, 1171,
            // 1182, 1193, 1204 and 1215.
            __builder.OpenElement(1138, "div");
            // The Motorcycle section uses the MotorcycleEquations fields.
            __builder.AddAttribute(1139, "class", "nav-item " + MotorcycleEquationsString);
            __builder.AddAttribute(1140, "role", "listitem");
            __builder.AddAttribute(1141, "b-tkmrmdhir9");
            __builder.OpenElement(1142, "a");
            __builder.AddAttribute(1143, "class", "nav-link parent");
            __builder.AddAttribute(1144, "tabindex", "0");
            __builder.AddAttribute(1145, "role", "button");
            __builder.AddAttribute(1146, "aria-expanded", MotorcycleEquationsSubMenu ? "true" : "false");
            // Must match the id on the Motorcycle submenu div below.
            __builder.AddAttribute(1147, "aria-controls", "navsubmenu-motorcycle");
            __builder.AddAttribute(1148, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MotorcycleEquationsSubMenu = !MotorcycleEquationsSubMenu));
            __builder.AddAttribute(1149, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => MotorcycleEquationsSubMenu = !MotorcycleEquationsSubMenu)));
            __builder.AddAttribute(1150, "b-tkmrmdhir9");
            __builder.AddMarkupContent(1151, "\r\n                Motorcycle Equations ");
            __builder.OpenElement(1152, "span");
            __builder.AddAttribute(1153, "b-tkmrmdhir9");
            __builder.AddContent(1154, MotorcycleEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (MotorcycleEquationsSubMenu)
            {
                __builder.OpenElement(1155, "div");
                __builder.AddAttribute(1156, "class", "nav-submenu");
                __builder.AddAttribute(1157, "id", "navsubmenu-motorcycle");
                __builder.AddAttribute(1158, "role", "list");
                __builder.AddAttribute(1159, "b-tkmrmdhir9");
                __builder.OpenElement(1160, "div");
                __builder.AddAttribute(1161, "class", "nav-item ");
                __builder.AddAttribute(1162, "role", "listitem");
                __builder.AddAttribute(1163, "b-tkmrmdhir9");
                __builder.OpenComponent(1164, typeof(NavLink));
                __builder.AddAttribute(1165, "class", "nav-link");
                __builder.AddAttribute(1166, "href", "javascript:void(0)");
                // LateralFrictionEquationS opens as "Lateral Friction Equation (Speed)" and the V
                // type below as "Lateral Friction Equation (Velocity)". The word in parentheses is
                // part of each map key.
                __builder.AddAttribute(1167, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<LateralFrictionEquationS>("Lateral Friction Equation (Speed)")));
                __builder.AddAttribute(1168, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1169, "\r\n                        Lateral Friction Equation (Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1170, "\r\n                ");
                __builder.OpenElement(1171, "div");
                __builder.AddAttribute(1172, "class", "nav-item ");
                __builder.AddAttribute(1173, "role", "listitem");
                __builder.AddAttribute(1174, "b-tkmrmdhir9");
                __builder.OpenComponent(1175, typeof(NavLink));
                __builder.AddAttribute(1176, "class", "nav-link");
                __builder.AddAttribute(1177, "href", "javascript:void(0)");
                __builder.AddAttribute(1178, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<LateralFrictionEquationV>("Lateral Friction Equation (Velocity)")));
                __builder.AddAttribute(1179, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1180, "\r\n                        Lateral Friction Equation (Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1181, "\r\n                ");
                __builder.OpenElement(1182, "div");
                __builder.AddAttribute(1183, "class", "nav-item ");
                __builder.AddAttribute(1184, "role", "listitem");
                __builder.AddAttribute(1185, "b-tkmrmdhir9");
                __builder.OpenComponent(1186, typeof(NavLink));
                __builder.AddAttribute(1187, "class", "nav-link");
                __builder.AddAttribute(1188, "href", "javascript:void(0)");
                // LeanAngle opens as "Lean Angle". It is the only entry in this section without a
                // speed and velocity partner.
                __builder.AddAttribute(1189, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<LeanAngle>("Lean Angle")));
                __builder.AddAttribute(1190, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1191, "\r\n                        Lean Angle\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1192, "\r\n                ");
                __builder.OpenElement(1193, "div");
                __builder.AddAttribute(1194, "class", "nav-item ");
                __builder.AddAttribute(1195, "role", "listitem");
                __builder.AddAttribute(1196, "b-tkmrmdhir9");
                __builder.OpenComponent(1197, typeof(NavLink));
                __builder.AddAttribute(1198, "class", "nav-link");
                __builder.AddAttribute(1199, "href", "javascript:void(0)");
                // RadiusToNegotiateS and RadiusToNegotiateV below use the same "(Speed)" and
                // "(Velocity)" title pattern as the lateral friction pair.
                __builder.AddAttribute(1200, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<RadiusToNegotiateS>("Radius to Negotiate (Speed)")));
                __builder.AddAttribute(1201, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1202, "\r\n                        Radius to Negotiate (Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1203, "\r\n                ");
                __builder.OpenElement(1204, "div");
                __builder.AddAttribute(1205, "class", "nav-item ");
                __builder.AddAttribute(1206, "role", "listitem");
                __builder.AddAttribute(1207, "b-tkmrmdhir9");
                __builder.OpenComponent(1208, typeof(NavLink));
                __builder.AddAttribute(1209, "class", "nav-link");
                __builder.AddAttribute(1210, "href", "javascript:void(0)");
                __builder.AddAttribute(1211, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<RadiusToNegotiateV>("Radius to Negotiate (Velocity)")));
                __builder.AddAttribute(1212, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1213, "\r\n                        Radius to Negotiate (Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1214, "\r\n                ");
                __builder.OpenElement(1215, "div");
                __builder.AddAttribute(1216, "class", "nav-item ");
                __builder.AddAttribute(1217, "role", "listitem");
                __builder.AddAttribute(1218, "b-tkmrmdhir9");
                __builder.OpenComponent(1219, typeof(NavLink));
                __builder.AddAttribute(1220, "class", "nav-link");
                __builder.AddAttribute(1221, "href", "javascript:void(0)");
                // SpeedFromRPM is the last Motorcycle entry, with numbers 1215 to 1224.
                __builder.AddAttribute(1222, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedFromRPM>("Speed from RPM")));
                __builder.AddAttribute(1223, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1224, "\r\n                        Speed from RPM\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1225, "\r\n\r\n        ");
            // Momentum section, sequence 1226 to 1290. Its four entries start at 1248, 1259, 1270
            // and 1281.
            __builder.OpenElement(1226, "div");
            // The Momentum section uses MomentumString and MomentumSubMenu.
            __builder.AddAttribute(1227, "class", "nav-item " + MomentumString);
            __builder.AddAttribute(1228, "role", "listitem");
            __builder.AddAttribute(1229, "b-tkmrmdhir9");
            __builder.OpenElement(1230, "a");
            __builder.AddAttribute(1231, "class", "nav-link parent");
            __builder.AddAttribute(1232, "tabindex", "0");
            __builder.AddAttribute(1233, "role", "button");
            __builder.AddAttribute(1234, "aria-expanded", MomentumSubMenu ? "true" : "false");
            // Must match the id on the Momentum submenu div below.
            __builder.AddAttribute(1235, "aria-controls", "navsubmenu-momentum");
            // Worked example: starting closed, a click sets MomentumSubMenu to true, and the
            // re-render emits frames 1243 to 1290 with the sign "-". A second click sets it back
            // to false, and those frames are dropped again.
            __builder.AddAttribute(1236, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MomentumSubMenu = !MomentumSubMenu));
            __builder.AddAttribute(1237, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => MomentumSubMenu = !MomentumSubMenu)));
            __builder.AddAttribute(1238, "b-tkmrmdhir9");
            __builder.AddMarkupContent(1239, "\r\n                Momentum ");
            __builder.OpenElement(1240, "span");
            __builder.AddAttribute(1241, "b-tkmrmdhir9");
            __builder.AddContent(1242, MomentumSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (MomentumSubMenu)
            {
                __builder.OpenElement(1243, "div");
                __builder.AddAttribute(1244, "class", "nav-submenu");
                __builder.AddAttribute(1245, "id", "navsubmenu-momentum");
                __builder.AddAttribute(1246, "role", "list");
                __builder.AddAttribute(1247, "b-tkmrmdhir9");
                __builder.OpenElement(1248, "div");
                __builder.AddAttribute(1249, "class", "nav-item ");
                __builder.AddAttribute(1250, "role", "listitem");
                __builder.AddAttribute(1251, "b-tkmrmdhir9");
                __builder.OpenComponent(1252, typeof(NavLink));
                __builder.AddAttribute(1253, "class", "nav-link");
                __builder.AddAttribute(1254, "href", "javascript:void(0)");
                // GeneralMomentumS opens as "General Momentum (Speed)" and GeneralMomentumV below
                // as "General Momentum (Velocity)".
                __builder.AddAttribute(1255, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<GeneralMomentumS>("General Momentum (Speed)")));
                __builder.AddAttribute(1256, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1257, "\r\n                        General Momentum (Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1258, "\r\n                ");
                __builder.OpenElement(1259, "div");
                __builder.AddAttribute(1260, "class", "nav-item ");
                __builder.AddAttribute(1261, "role", "listitem");
                __builder.AddAttribute(1262, "b-tkmrmdhir9");
                __builder.OpenComponent(1263, typeof(NavLink));
                __builder.AddAttribute(1264, "class", "nav-link");
                __builder.AddAttribute(1265, "href", "javascript:void(0)");
                __builder.AddAttribute(1266, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<GeneralMomentumV>("General Momentum (Velocity)")));
                __builder.AddAttribute(1267, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1268, "\r\n                        General Momentum (Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1269, "\r\n                ");
                __builder.OpenElement(1270, "div");
                __builder.AddAttribute(1271, "class", "nav-item ");
                __builder.AddAttribute(1272, "role", "listitem");
                __builder.AddAttribute(1273, "b-tkmrmdhir9");
                __builder.OpenComponent(1274, typeof(NavLink));
                __builder.AddAttribute(1275, "class", "nav-link");
                __builder.AddAttribute(1276, "href", "javascript:void(0)");
                // InlineMomentum opens as "Inline Momentum", with the same string as its label and
                // map key.
                __builder.AddAttribute(1277, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<InlineMomentum>("Inline Momentum")));
                __builder.AddAttribute(1278, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1279, "\r\n                        Inline Momentum\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1280, "\r\n                ");
                __builder.OpenElement(1281, "div");
                __builder.AddAttribute(1282, "class", "nav-item ");
                __builder.AddAttribute(1283, "role", "listitem");
                __builder.AddAttribute(1284, "b-tkmrmdhir9");
                __builder.OpenComponent(1285, typeof(NavLink));
                __builder.AddAttribute(1286, "class", "nav-link");
                __builder.AddAttribute(1287, "href", "javascript:void(0)");
                // The title "360° Momentum" contains a degree sign. An ordinal comparison matches
                // characters exactly apart from case, so a favourite must store that same
                // character to find this opener.
                __builder.AddAttribute(1288, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<ThreeSixtyMomentumCombined>("360° Momentum")));
                __builder.AddAttribute(1289, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    // The degree sign is written into the markup as a literal character, so it
                    // appears in the link text as the same character the title uses.
                    __builder2.AddMarkupContent(1290, "\r\n                        360° Momentum\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1291, "\r\n\r\n        ");
            // Change in Velocity/Speed Scalar section, sequence 1292 to 1378. Its six entries
            // start at 1314, 1325, 1336, 1347, 1358 and 1369.
            __builder.OpenElement(1292, "div");
            // The cyneNia section is driven by the ChangeVelocitySpeedScalarEquations fields.
            __builder.AddAttribute(1293, "class", "nav-item " + ChangeVelocitySpeedScalarEquationsString);
            __builder.AddAttribute(1294, "role", "listitem");
            __builder.AddAttribute(1295, "b-tkmrmdhir9");
            __builder.OpenElement(1296, "a");
            __builder.AddAttribute(1297, "class", "nav-link parent");
            __builder.AddAttribute(1298, "tabindex", "0");
            __builder.AddAttribute(1299, "role", "button");
            __builder.AddAttribute(1300, "aria-expanded", ChangeVelocitySpeedScalarEquationsSubMenu ? "true" : "false");
            // Must match the id on the cyneNia submenu div below.
            __builder.AddAttribute(1301, "aria-controls", "navsubmenu-cynenia");
            __builder.AddAttribute(1302, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeVelocitySpeedScalarEquationsSubMenu = !ChangeVelocitySpeedScalarEquationsSubMenu));
            __builder.AddAttribute(1303, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => ChangeVelocitySpeedScalarEquationsSubMenu = !ChangeVelocitySpeedScalarEquationsSubMenu)));
            __builder.AddAttribute(1304, "b-tkmrmdhir9");
            __builder.AddMarkupContent(1305, "\r\n                Change in Velocity/Speed Scalar Equations ");
            __builder.OpenElement(1306, "span");
            __builder.AddAttribute(1307, "b-tkmrmdhir9");
            __builder.AddContent(1308, ChangeVelocitySpeedScalarEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (ChangeVelocitySpeedScalarEquationsSubMenu)
            {
                __builder.OpenElement(1309, "div");
                __builder.AddAttribute(1310, "class", "nav-submenu");
                __builder.AddAttribute(1311, "id", "navsubmenu-cynenia");
                __builder.AddAttribute(1312, "role", "list");
                __builder.AddAttribute(1313, "b-tkmrmdhir9");
                __builder.OpenElement(1314, "div");
                __builder.AddAttribute(1315, "class", "nav-item ");
                __builder.AddAttribute(1316, "role", "listitem");
                __builder.AddAttribute(1317, "b-tkmrmdhir9");
                __builder.OpenComponent(1318, typeof(NavLink));
                __builder.AddAttribute(1319, "class", "nav-link");
                __builder.AddAttribute(1320, "href", "javascript:void(0)");
                // CyneNia1 opens as "CyneNia Vehicle 1". The section alternates CyneNia and DeltaS
                // types, and the map lists their keys in the same order, although dictionary order
                // has no effect on lookup.
                __builder.AddAttribute(1321, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CyneNia1>("CyneNia Vehicle 1")));
                __builder.AddAttribute(1322, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1323, "\r\n                        CyneNia Vehicle 1\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1324, "\r\n                ");
                __builder.OpenElement(1325, "div");
                __builder.AddAttribute(1326, "class", "nav-item ");
                __builder.AddAttribute(1327, "role", "listitem");
                __builder.AddAttribute(1328, "b-tkmrmdhir9");
                __builder.OpenComponent(1329, typeof(NavLink));
                __builder.AddAttribute(1330, "class", "nav-link");
                __builder.AddAttribute(1331, "href", "javascript:void(0)");
                // DeltaS1's title spells "Delta-S" with a hyphen that the type name does not have.
                // The hyphen is part of the key, so a favourite without it finds no opener.
                __builder.AddAttribute(1332, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DeltaS1>("Delta-S Vehicle 1")));
                __builder.AddAttribute(1333, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1334, "\r\n                        Delta-S Vehicle 1\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1335, "\r\n                ");
                __builder.OpenElement(1336, "div");
                __builder.AddAttribute(1337, "class", "nav-item ");
                __builder.AddAttribute(1338, "role", "listitem");
                __builder.AddAttribute(1339, "b-tkmrmdhir9");
                __builder.OpenComponent(1340, typeof(NavLink));
                __builder.AddAttribute(1341, "class", "nav-link");
                __builder.AddAttribute(1342, "href", "javascript:void(0)");
                __builder.AddAttribute(1343, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DeltaS2S>("Delta-S Vehicle 2 (from Speed)")));
                __builder.AddAttribute(1344, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1345, "\r\n                        Delta-S Vehicle 2 (from Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1346, "\r\n                ");
                __builder.OpenElement(1347, "div");
                __builder.AddAttribute(1348, "class", "nav-item ");
                __builder.AddAttribute(1349, "role", "listitem");
                __builder.AddAttribute(1350, "b-tkmrmdhir9");
                __builder.OpenComponent(1351, typeof(NavLink));
                __builder.AddAttribute(1352, "class", "nav-link");
                __builder.AddAttribute(1353, "href", "javascript:void(0)");
                // CyneNia2V opens as "CyneNia Vehicle 2 (from Velocity)". Across the vehicle 2
                // entries, types ending in V pair with "(from Velocity)" and types ending in S
                // pair with "(from Speed)".
                __builder.AddAttribute(1354, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CyneNia2V>("CyneNia Vehicle 2 (from Velocity)")));
                __builder.AddAttribute(1355, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1356, "\r\n                        CyneNia Vehicle 2 (from Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1357, "\r\n                ");
                __builder.OpenElement(1358, "div");
                __builder.AddAttribute(1359, "class", "nav-item ");
                __builder.AddAttribute(1360, "role", "listitem");
                __builder.AddAttribute(1361, "b-tkmrmdhir9");
                __builder.OpenComponent(1362, typeof(NavLink));
                __builder.AddAttribute(1363, "class", "nav-link");
                __builder.AddAttribute(1364, "href", "javascript:void(0)");
                __builder.AddAttribute(1365, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<CyneNia2S>("CyneNia Vehicle 2 (from Speed)")));
                __builder.AddAttribute(1366, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1367, "\r\n                        CyneNia Vehicle 2 (from Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1368, "\r\n                ");
                __builder.OpenElement(1369, "div");
                __builder.AddAttribute(1370, "class", "nav-item ");
                __builder.AddAttribute(1371, "role", "listitem");
                __builder.AddAttribute(1372, "b-tkmrmdhir9");
                __builder.OpenComponent(1373, typeof(NavLink));
                __builder.AddAttribute(1374, "class", "nav-link");
                __builder.AddAttribute(1375, "href", "javascript:void(0)");
                // DeltaS2V is the last entry in this section, with numbers 1369 to 1378.
                __builder.AddAttribute(1376, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<DeltaS2V>("Delta-S Vehicle 2 (from Velocity)")));
                __builder.AddAttribute(1377, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1378, "\r\n                        Delta-S Vehicle 2 (from Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1379, "\r\n\r\n        ");
            // PDOF section, sequence 1380 to 1444. Its four entries start at 1402, 1413, 1424 and
            // 1435.
            __builder.OpenElement(1380, "div");
            // The PDOF section uses the PDOFEquations fields.
            __builder.AddAttribute(1381, "class", "nav-item " + PDOFEquationsString);
            __builder.AddAttribute(1382, "role", "listitem");
            __builder.AddAttribute(1383, "b-tkmrmdhir9");
            __builder.OpenElement(1384, "a");
            __builder.AddAttribute(1385, "class", "nav-link parent");
            __builder.AddAttribute(1386, "tabindex", "0");
            __builder.AddAttribute(1387, "role", "button");
            __builder.AddAttribute(1388, "aria-expanded", PDOFEquationsSubMenu ? "true" : "false");
            // Must match the id on the PDOF submenu div below.
            __builder.AddAttribute(1389, "aria-controls", "navsubmenu-pdof");
            __builder.AddAttribute(1390, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PDOFEquationsSubMenu = !PDOFEquationsSubMenu));
            __builder.AddAttribute(1391, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => PDOFEquationsSubMenu = !PDOFEquationsSubMenu)));
            __builder.AddAttribute(1392, "b-tkmrmdhir9");
            __builder.AddMarkupContent(1393, "\r\n                PDOF Equations ");
            __builder.OpenElement(1394, "span");
            __builder.AddAttribute(1395, "b-tkmrmdhir9");
            __builder.AddContent(1396, PDOFEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (PDOFEquationsSubMenu)
            {
                __builder.OpenElement(1397, "div");
                __builder.AddAttribute(1398, "class", "nav-submenu");
                __builder.AddAttribute(1399, "id", "navsubmenu-pdof");
                __builder.AddAttribute(1400, "role", "list");
                __builder.AddAttribute(1401, "b-tkmrmdhir9");
                __builder.OpenElement(1402, "div");
                __builder.AddAttribute(1403, "class", "nav-item ");
                __builder.AddAttribute(1404, "role", "listitem");
                __builder.AddAttribute(1405, "b-tkmrmdhir9");
                __builder.OpenComponent(1406, typeof(NavLink));
                __builder.AddAttribute(1407, "class", "nav-link");
                __builder.AddAttribute(1408, "href", "javascript:void(0)");
                // PDOFveh1S opens as "PDOF Vehicle 1 (Speed)". The type names use lowercase "veh",
                // while the titles spell out "Vehicle", and only the titles take part in lookup.
                __builder.AddAttribute(1409, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<PDOFveh1S>("PDOF Vehicle 1 (Speed)")));
                __builder.AddAttribute(1410, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1411, "\r\n                        PDOF Vehicle 1 (Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1412, "\r\n                ");
                __builder.OpenElement(1413, "div");
                __builder.AddAttribute(1414, "class", "nav-item ");
                __builder.AddAttribute(1415, "role", "listitem");
                __builder.AddAttribute(1416, "b-tkmrmdhir9");
                __builder.OpenComponent(1417, typeof(NavLink));
                __builder.AddAttribute(1418, "class", "nav-link");
                __builder.AddAttribute(1419, "href", "javascript:void(0)");
                __builder.AddAttribute(1420, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<PDOFveh1V>("PDOF Vehicle 1 (Velocity)")));
                __builder.AddAttribute(1421, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1422, "\r\n                        PDOF Vehicle 1 (Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1423, "\r\n                ");
                __builder.OpenElement(1424, "div");
                __builder.AddAttribute(1425, "class", "nav-item ");
                __builder.AddAttribute(1426, "role", "listitem");
                __builder.AddAttribute(1427, "b-tkmrmdhir9");
                __builder.OpenComponent(1428, typeof(NavLink));
                __builder.AddAttribute(1429, "class", "nav-link");
                __builder.AddAttribute(1430, "href", "javascript:void(0)");
                __builder.AddAttribute(1431, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<PDOFveh2S>("PDOF Vehicle 2 (Speed)")));
                __builder.AddAttribute(1432, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1433, "\r\n                        PDOF Vehicle 2 (Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1434, "\r\n                ");
                __builder.OpenElement(1435, "div");
                __builder.AddAttribute(1436, "class", "nav-item ");
                __builder.AddAttribute(1437, "role", "listitem");
                __builder.AddAttribute(1438, "b-tkmrmdhir9");
                __builder.OpenComponent(1439, typeof(NavLink));
                __builder.AddAttribute(1440, "class", "nav-link");
                __builder.AddAttribute(1441, "href", "javascript:void(0)");
                // PDOFveh2V is the last PDOF entry, with numbers 1435 to 1444.
                __builder.AddAttribute(1442, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<PDOFveh2V>("PDOF Vehicle 2 (Velocity)")));
                __builder.AddAttribute(1443, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1444, "\r\n                        PDOF Vehicle 2 (Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1445, "\r\n\r\n        ");
            // Vector Sum Analysis section, sequence 1446 to 1631. Its fifteen entries, the most of
            // any section, start at 1468 and at every eleventh number after that, up to 1622.
            __builder.OpenElement(1446, "div");
            // The Vector Sum Analysis section uses the VectorAnalysisEquations fields. It is the
            // last section, so its sequence numbers are the highest in this method.
            __builder.AddAttribute(1447, "class", "nav-item " + VectorAnalysisEquationsString);
            __builder.AddAttribute(1448, "role", "listitem");
            __builder.AddAttribute(1449, "b-tkmrmdhir9");
            __builder.OpenElement(1450, "a");
            __builder.AddAttribute(1451, "class", "nav-link parent");
            __builder.AddAttribute(1452, "tabindex", "0");
            __builder.AddAttribute(1453, "role", "button");
            __builder.AddAttribute(1454, "aria-expanded", VectorAnalysisEquationsSubMenu ? "true" : "false");
            // Must match the id on the Vector Sum Analysis submenu div below.
            __builder.AddAttribute(1455, "aria-controls", "navsubmenu-vector-analysis");
            __builder.AddAttribute(1456, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => VectorAnalysisEquationsSubMenu = !VectorAnalysisEquationsSubMenu));
            __builder.AddAttribute(1457, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e =>
                ToggleOnSpace(e, () => VectorAnalysisEquationsSubMenu = !VectorAnalysisEquationsSubMenu)));
            __builder.AddAttribute(1458, "b-tkmrmdhir9");
            __builder.AddMarkupContent(1459, "\r\n                Vector Sum Analysis Equations ");
            __builder.OpenElement(1460, "span");
            __builder.AddAttribute(1461, "b-tkmrmdhir9");
            __builder.AddContent(1462, VectorAnalysisEquationsSubMenu ? "-" : "+");
            __builder.CloseElement();
            __builder.CloseElement();
            if (VectorAnalysisEquationsSubMenu)
            {
                __builder.OpenElement(1463, "div");
                __builder.AddAttribute(1464, "class", "nav-submenu");
                __builder.AddAttribute(1465, "id", "navsubmenu-vector-analysis");
                __builder.AddAttribute(1466, "role", "list");
                __builder.AddAttribute(1467, "b-tkmrmdhir9");
                __builder.OpenElement(1468, "div");
                __builder.AddAttribute(1469, "class", "nav-item ");
                __builder.AddAttribute(1470, "role", "listitem");
                __builder.AddAttribute(1471, "b-tkmrmdhir9");
                __builder.OpenComponent(1472, typeof(NavLink));
                __builder.AddAttribute(1473, "class", "nav-link");
                __builder.AddAttribute(1474, "href", "javascript:void(0)");
                // Veh1XMomentum opens as "Vehicle 1 X-Momentum". The next three entries use the
                // same title pattern for vehicle 1 Y and for vehicle 2 X and Y.
                __builder.AddAttribute(1475, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Veh1XMomentum>("Vehicle 1 X-Momentum")));
                __builder.AddAttribute(1476, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1477, "\r\n                        Vehicle 1 X-Momentum\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1478, "\r\n                ");
                __builder.OpenElement(1479, "div");
                __builder.AddAttribute(1480, "class", "nav-item ");
                __builder.AddAttribute(1481, "role", "listitem");
                __builder.AddAttribute(1482, "b-tkmrmdhir9");
                __builder.OpenComponent(1483, typeof(NavLink));
                __builder.AddAttribute(1484, "class", "nav-link");
                __builder.AddAttribute(1485, "href", "javascript:void(0)");
                __builder.AddAttribute(1486, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Veh1YMomentum>("Vehicle 1 Y-Momentum")));
                __builder.AddAttribute(1487, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1488, "\r\n                        Vehicle 1 Y-Momentum\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1489, "\r\n                ");
                __builder.OpenElement(1490, "div");
                __builder.AddAttribute(1491, "class", "nav-item ");
                __builder.AddAttribute(1492, "role", "listitem");
                __builder.AddAttribute(1493, "b-tkmrmdhir9");
                __builder.OpenComponent(1494, typeof(NavLink));
                __builder.AddAttribute(1495, "class", "nav-link");
                __builder.AddAttribute(1496, "href", "javascript:void(0)");
                __builder.AddAttribute(1497, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Veh2XMomentum>("Vehicle 2 X-Momentum")));
                __builder.AddAttribute(1498, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1499, "\r\n                        Vehicle 2 X-Momentum\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1500, "\r\n                ");
                __builder.OpenElement(1501, "div");
                __builder.AddAttribute(1502, "class", "nav-item ");
                __builder.AddAttribute(1503, "role", "listitem");
                __builder.AddAttribute(1504, "b-tkmrmdhir9");
                __builder.OpenComponent(1505, typeof(NavLink));
                __builder.AddAttribute(1506, "class", "nav-link");
                __builder.AddAttribute(1507, "href", "javascript:void(0)");
                __builder.AddAttribute(1508, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<Veh2YMomentum>("Vehicle 2 Y-Momentum")));
                __builder.AddAttribute(1509, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1510, "\r\n                        Vehicle 2 Y-Momentum\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1511, "\r\n                ");
                __builder.OpenElement(1512, "div");
                __builder.AddAttribute(1513, "class", "nav-item ");
                __builder.AddAttribute(1514, "role", "listitem");
                __builder.AddAttribute(1515, "b-tkmrmdhir9");
                __builder.OpenComponent(1516, typeof(NavLink));
                __builder.AddAttribute(1517, "class", "nav-link");
                __builder.AddAttribute(1518, "href", "javascript:void(0)");
                // MomentumResultantX and MomentumResultantY below open as "Momentum Resultant X"
                // and "Momentum Resultant Y".
                __builder.AddAttribute(1519, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<MomentumResultantX>("Momentum Resultant X")));
                __builder.AddAttribute(1520, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1521, "\r\n                        Momentum Resultant X\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1522, "\r\n                ");
                __builder.OpenElement(1523, "div");
                __builder.AddAttribute(1524, "class", "nav-item ");
                __builder.AddAttribute(1525, "role", "listitem");
                __builder.AddAttribute(1526, "b-tkmrmdhir9");
                __builder.OpenComponent(1527, typeof(NavLink));
                __builder.AddAttribute(1528, "class", "nav-link");
                __builder.AddAttribute(1529, "href", "javascript:void(0)");
                __builder.AddAttribute(1530, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<MomentumResultantY>("Momentum Resultant Y")));
                __builder.AddAttribute(1531, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1532, "\r\n                        Momentum Resultant Y\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1533, "\r\n                ");
                __builder.OpenElement(1534, "div");
                __builder.AddAttribute(1535, "class", "nav-item ");
                __builder.AddAttribute(1536, "role", "listitem");
                __builder.AddAttribute(1537, "b-tkmrmdhir9");
                __builder.OpenComponent(1538, typeof(NavLink));
                __builder.AddAttribute(1539, "class", "nav-link");
                __builder.AddAttribute(1540, "href", "javascript:void(0)");
                // TotalMomentumMagnitude opens as "Total Momentum Magnitude". That key is a prefix
                // of the V2V, V2S, V1 and V2 keys further down, but each one matches only as a
                // whole string.
                __builder.AddAttribute(1541, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitude>("Total Momentum Magnitude")));
                __builder.AddAttribute(1542, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1543, "\r\n                        Total Momentum Magnitude\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1544, "\r\n                ");
                __builder.OpenElement(1545, "div");
                __builder.AddAttribute(1546, "class", "nav-item ");
                __builder.AddAttribute(1547, "role", "listitem");
                __builder.AddAttribute(1548, "b-tkmrmdhir9");
                __builder.OpenComponent(1549, typeof(NavLink));
                __builder.AddAttribute(1550, "class", "nav-link");
                __builder.AddAttribute(1551, "href", "javascript:void(0)");
                // SpeedVeh2 comes before SpeedVeh1 in this submenu. Menu order follows the order
                // this method emits the entries and is independent of the type names.
                __builder.AddAttribute(1552, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedVeh2>("Speed Vehicle 2")));
                __builder.AddAttribute(1553, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1554, "\r\n                        Speed Vehicle 2\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1555, "\r\n                ");
                __builder.OpenElement(1556, "div");
                __builder.AddAttribute(1557, "class", "nav-item ");
                __builder.AddAttribute(1558, "role", "listitem");
                __builder.AddAttribute(1559, "b-tkmrmdhir9");
                __builder.OpenComponent(1560, typeof(NavLink));
                __builder.AddAttribute(1561, "class", "nav-link");
                __builder.AddAttribute(1562, "href", "javascript:void(0)");
                __builder.AddAttribute(1563, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV2V>("Total Momentum Magnitude V2V")));
                __builder.AddAttribute(1564, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1565, "\r\n                        Total Momentum Magnitude V2V\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1566, "\r\n                ");
                __builder.OpenElement(1567, "div");
                __builder.AddAttribute(1568, "class", "nav-item ");
                __builder.AddAttribute(1569, "role", "listitem");
                __builder.AddAttribute(1570, "b-tkmrmdhir9");
                __builder.OpenComponent(1571, typeof(NavLink));
                __builder.AddAttribute(1572, "class", "nav-link");
                __builder.AddAttribute(1573, "href", "javascript:void(0)");
                __builder.AddAttribute(1574, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV2S>("Total Momentum Magnitude V2S")));
                __builder.AddAttribute(1575, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1576, "\r\n                        Total Momentum Magnitude V2S\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1577, "\r\n                ");
                __builder.OpenElement(1578, "div");
                __builder.AddAttribute(1579, "class", "nav-item ");
                __builder.AddAttribute(1580, "role", "listitem");
                __builder.AddAttribute(1581, "b-tkmrmdhir9");
                __builder.OpenComponent(1582, typeof(NavLink));
                __builder.AddAttribute(1583, "class", "nav-link");
                __builder.AddAttribute(1584, "href", "javascript:void(0)");
                // ImpactMomentumV2XV opens as "Impact Momentum V2X (Velocity)", and the next entry
                // opens as "Impact Momentum V2X (Speed)".
                __builder.AddAttribute(1585, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<ImpactMomentumV2XV>("Impact Momentum V2X (Velocity)")));
                __builder.AddAttribute(1586, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1587, "\r\n                        Impact Momentum V2X (Velocity)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1588, "\r\n                ");
                __builder.OpenElement(1589, "div");
                __builder.AddAttribute(1590, "class", "nav-item ");
                __builder.AddAttribute(1591, "role", "listitem");
                __builder.AddAttribute(1592, "b-tkmrmdhir9");
                __builder.OpenComponent(1593, typeof(NavLink));
                __builder.AddAttribute(1594, "class", "nav-link");
                __builder.AddAttribute(1595, "href", "javascript:void(0)");
                __builder.AddAttribute(1596, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<ImpactMomentumV2XS>("Impact Momentum V2X (Speed)")));
                __builder.AddAttribute(1597, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1598, "\r\n                        Impact Momentum V2X (Speed)\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1599, "\r\n                ");
                __builder.OpenElement(1600, "div");
                __builder.AddAttribute(1601, "class", "nav-item ");
                __builder.AddAttribute(1602, "role", "listitem");
                __builder.AddAttribute(1603, "b-tkmrmdhir9");
                __builder.OpenComponent(1604, typeof(NavLink));
                __builder.AddAttribute(1605, "class", "nav-link");
                __builder.AddAttribute(1606, "href", "javascript:void(0)");
                __builder.AddAttribute(1607, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<SpeedVeh1>("Speed Vehicle 1")));
                __builder.AddAttribute(1608, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1609, "\r\n                        Speed Vehicle 1\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1610, "\r\n                ");
                __builder.OpenElement(1611, "div");
                __builder.AddAttribute(1612, "class", "nav-item ");
                __builder.AddAttribute(1613, "role", "listitem");
                __builder.AddAttribute(1614, "b-tkmrmdhir9");
                __builder.OpenComponent(1615, typeof(NavLink));
                __builder.AddAttribute(1616, "class", "nav-link");
                __builder.AddAttribute(1617, "href", "javascript:void(0)");
                __builder.AddAttribute(1618, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV1>("Total Momentum Magnitude V1")));
                __builder.AddAttribute(1619, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1620, "\r\n                        Total Momentum Magnitude V1\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(1621, "\r\n                ");
                __builder.OpenElement(1622, "div");
                __builder.AddAttribute(1623, "class", "nav-item ");
                __builder.AddAttribute(1624, "role", "listitem");
                __builder.AddAttribute(1625, "b-tkmrmdhir9");
                __builder.OpenComponent(1626, typeof(NavLink));
                __builder.AddAttribute(1627, "class", "nav-link");
                __builder.AddAttribute(1628, "href", "javascript:void(0)");
                // TotalMomentumMagnitudeV2 is the last entry, with numbers 1622 to 1631, the
                // highest sequence numbers in this method.
                __builder.AddAttribute(1629, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV2>("Total Momentum Magnitude V2")));
                __builder.AddAttribute(1630, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.AddMarkupContent(1631, "\r\n                        Total Momentum Magnitude V2\r\n                    ");
                }));
                __builder.CloseComponent();
                __builder.CloseElement();
                // Closes the Vector Sum Analysis submenu div. The closes after it end, in order,
                // the section listitem, the nav and the outer div.
                __builder.CloseElement();
            }
            // Closes the Vector Sum Analysis listitem, in both open and closed states.
            __builder.CloseElement();
            // Closes the nav opened near the top of this method.
            __builder.CloseElement();
            // Closes the outer main-nav wrapper. This leaves every Open call in this method
            // paired.
            __builder.CloseElement();
        }
    }
}
