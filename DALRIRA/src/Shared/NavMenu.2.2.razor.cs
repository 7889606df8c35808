/*
 * Builds the side navigation menu as one render tree: an outer main-nav div holding a nav element,
 * whose first block lists favourite formulas and whose later blocks are collapsible groups of
 * calculator links. Each header link negates one boolean field when clicked, and the menu then
 * renders again. On that render the group's rows are written or left out according to the flag,
 * and the header shows "-" when open and "+" when closed. A group row passes a calculator type and
 * a tab title to AddNewTab. A favourite row runs the Action that _calcOpeners holds for the saved
 * name.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using DALRIRA.Pages.Calculators;

#pragma warning disable 1591

namespace DALRIRA.Shared
{
    public partial class NavMenu
    {
        /// <summary>
        /// Rebuilds the whole menu from current field values on each render: the favourites flag
        /// and list, every group's open flag and every group's class string. Each OpenElement must
        /// meet a CloseElement and each OpenComponent a CloseComponent, in strict nesting order, or
        /// the frames go out of line and rendering fails. The first integer in each call is a
        /// sequence number the renderer uses to match frames between renders. Each call site keeps
        /// its own fixed number, and here the numbers rise in source order. A new row needs fresh
        /// numbers and must not copy a neighbour's.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The outermost div, with class main-nav, wraps the whole menu. It is closed by the
            // very last call in this method, right after the nav element is closed. Anything
            // written after that final close would sit outside the menu, not inside it.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "main-nav");
            // Adds a valueless attribute. Each div, nav and span written in this method carries
            // this same attribute, and so does the raw markup of the empty-favourites row, so
            // style rules that select on it reach all of them. An element added without it would
            // not match those rules. The anchors that NavLink renders get no such attribute from
            // this code.
            __builder.AddAttribute(2, "b-tkmrmdhir9");
            // The nav element holds the favourites block followed by the formula groups, in the
            // order they are written below, and it is closed just before the outer div. The order
            // on screen is source order, because nothing here sorts groups or rows. To move a
            // group, move its whole block, from the group div's open call to its close call.
            __builder.OpenElement(3, "nav");
            __builder.AddAttribute(4, "class", "flex-column");
            __builder.AddAttribute(5, "b-tkmrmdhir9");
            __builder.OpenElement(6, "div");
            // The favourites block's class is nav-item followed by whatever _favoritesString holds
            // at render time. If the field held "active", the class would read "nav-item active".
            // If the field is null, C# string concatenation yields "nav-item ", so only nav-item
            // applies. This field only feeds the class. Whether the list is open is decided by
            // _favoritesOpen alone.
            __builder.AddAttribute(7, "class", "nav-item " + _favoritesString);
            __builder.AddAttribute(8, "b-tkmrmdhir9");
            // Header link for the favourites block. NavLink takes class, href and onclick as
            // parameters it does not declare and passes them on to the anchor it renders, which is
            // how the click handler reaches the browser element. The same shape of header link
            // opens every group further down.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(9);
            // Group headers get the parent class, and child rows get nav-link alone. That
            // difference in the class list is what tells a header from a row. nav-fav-parent is
            // added only on this header, so a rule keyed on it touches the favourites header and
            // no group header.
            __builder.AddComponentParameter(10, "class", "nav-link parent nav-fav-parent");
            // A script URL that evaluates to nothing. The anchor stays a focusable, clickable
            // link, but following it loads no page, so the onclick callback is the only effect of
            // a click. Every header and row link in this menu uses the same href.
            __builder.AddComponentParameter(11, "href", "javascript:void(0)");
            // Negates _favoritesOpen on each click. Because this is passed as the receiver, the
            // menu renders again after the handler returns, and that new render is what shows or
            // hides the rows. Trace: the flag is false and the user clicks; it becomes true;
            // BuildRenderTree runs, the test below passes, and the rows are written. A second
            // click sets it back to false, and the next render leaves the rows out.
            __builder.AddComponentParameter(12, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => _favoritesOpen = !_favoritesOpen));
            // The header's visible text is passed as NavLink's ChildContent. The fragment runs
            // when NavLink renders, not when the lambda is created, so it reads _favoritesOpen as
            // it stands at that moment. It uses its own builder argument, so the frames it writes
            // go inside the link.
            __builder.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Written as raw markup, so the browser turns the character reference in this text
                // into a character. AddContent would escape the ampersand and show the reference
                // as literal text. The line break and spaces at the start of the string become
                // part of the link's text node.
                __builder2.AddMarkupContent(14, "\r\n                Favorites &#9733; ");
                __builder2.OpenElement(15, "span");
                __builder2.AddAttribute(16, "b-tkmrmdhir9");
                // AddContent writes escaped plain text, "-" while the list is open and "+" while
                // it is closed. Each group header below follows the same convention with its own
                // flag, so a reader can tell open from closed by the sign.
                __builder2.AddContent(17, _favoritesOpen ? "-" : "+");
                // Closes the span inside the fragment's own builder. The fragment's opens and
                // closes must balance by themselves, apart from the outer builder's, because they
                // become the content of the NavLink.
                __builder2.CloseElement();
            }
            ));
            // Ends the header NavLink. Its parameters, including ChildContent, all had to be
            // supplied between its open call and this close. The rows written below are therefore
            // siblings of the link inside the favourites div, not content of the link.
            __builder.CloseComponent();
            // The favourites rows exist only while the section is open. While it is closed,
            // FavoritesService is not called during the render, so the service is read only on
            // renders where the list is shown.
            if (_favoritesOpen)
            {
                // GetAll must return a non-null sequence, because Any throws ArgumentNullException
                // on null. An empty sequence picks the placeholder row instead of the loop. This
                // test counts every saved name, including names that have no opener. So if every
                // saved name lacks an opener, the open section shows neither the placeholder nor
                // any row.
                if (FavoritesService.GetAll().Any() == false)
                {
                // The placeholder is one raw markup string, so its div, its span and their
                // valueless attribute are written inline in the text, and the builder adds nothing
                // to markup content. Changing this row's structure means editing the string. The
                // attribute has to stay in the string for the row to match the same style rules as
                // the rest of the menu.
                __builder.AddMarkupContent(18, "<div class=\"nav-item\" b-tkmrmdhir9><span class=\"nav-link nav-fav-empty\" b-tkmrmdhir9>No Favorite Formulas</span></div>");
                }
                else
                {
                    // GetAll is enumerated again here, and the rows come out in its enumeration
                    // order. A name that appears twice gives two identical rows, because nothing
                    // here removes duplicates. Example: saved names Grade, Apogee, Grade, all with
                    // openers, produce three rows in that order, with Grade shown twice.
                    foreach (string favorite in FavoritesService.GetAll())
                    {
                        // Looks up the Action stored for the saved name. A name with no entry in
                        // _calcOpeners is skipped, with no row and no message. Example: with saved
                        // names X and Y, where only Y has an opener, the open section shows one
                        // row, for Y, and the placeholder does not appear because the list was not
                        // empty.
                        if (_calcOpeners.TryGetValue(favorite, out Action opener))
                        {
                // Each pass of the loop reuses the same sequence numbers and sets no key, so the
                // renderer pairs favourite rows between renders by position. Example: if the first
                // of three favourites is removed, the first two rows are updated in place with new
                // text and callbacks, and the third row is dropped. The first row is not simply
                // removed.
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "class", "nav-item");
                __builder.AddAttribute(21, "b-tkmrmdhir9");
                __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(22);
                __builder.AddComponentParameter(23, "class", "nav-link");
                __builder.AddComponentParameter(24, "href", "javascript:void(0)");
                // The stored Action becomes the click callback, with this as receiver, so the menu
                // renders again after the opener runs. The Action that _calcOpeners returned for
                // the name decides what the click does. This code adds no title or type of its
                // own.
                __builder.AddComponentParameter(25, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, opener));
                __builder.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    // Each pass of a C# foreach declares a fresh iteration variable, so this
                    // fragment keeps the name of its own row even though it runs later, when
                    // NavLink renders. Example: for Grade followed by Apogee, the first fragment
                    // shows Grade and the second shows Apogee, not Apogee twice.
                    __builder2.AddContent(27, favorite);
                }
                ));
                // Closes the favourite row's NavLink and then its div, in that order. Reversing
                // the two calls would leave the frames misnested and break the render.
                __builder.CloseComponent();
                __builder.CloseElement();
                        }
                    }
                }
            }
            // Closes the favourites div that was opened first inside the nav. The header link, the
            // placeholder and any rows all sit inside it, so the nav-item class and
            // _favoritesString apply to the whole block, whether it is open or closed.
            __builder.CloseElement();
            // Whitespace text between blocks. Like any frame it has its own sequence number, and
            // it affects nothing beyond the spacing a text node gives in inline layout. The same
            // kind of call recurs between groups and between rows below.
            __builder.AddMarkupContent(28, "\r\n\r\n        ");
            __builder.OpenElement(29, "div");
            // First formula group, labelled Speed and Velocity. Every group follows one pattern:
            // its div's class is nav-item plus a group string field; its header negates a group
            // flag; when the flag is true, its rows are written after the header inside the same
            // div. Here the string is KineticEnergyEquivalentString and the flag is
            // KineticEnergyEquivalentSubMenu. These names do not match the label, so find a group
            // by its flag, not by its text.
            __builder.AddAttribute(30, "class", "nav-item " + KineticEnergyEquivalentString);
            __builder.AddAttribute(31, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(32);
            __builder.AddComponentParameter(33, "class", "nav-link parent");
            __builder.AddComponentParameter(34, "href", "javascript:void(0)");
            // Same toggle shape as favourites: a click negates KineticEnergyEquivalentSubMenu, and
            // the menu renders again. Each group has its own flag, so opening this one leaves the
            // others as they were, and several groups can be open at the same time.
            __builder.AddComponentParameter(35, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => KineticEnergyEquivalentSubMenu = !KineticEnergyEquivalentSubMenu));
            __builder.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The header label is plain markup, kept apart from every tab title. Renaming the
                // group here changes only what the menu shows. The flag, the class string and the
                // rows stay as they are.
                __builder2.AddMarkupContent(37, "\r\n                Speed and Velocity ");
                __builder2.OpenElement(38, "span");
                __builder2.AddAttribute(39, "b-tkmrmdhir9");
                // Shows "-" while KineticEnergyEquivalentSubMenu is true and "+" while it is
                // false. The value is read when NavLink renders this fragment, within the same
                // render in which the rows below are decided.
                __builder2.AddContent(40, KineticEnergyEquivalentSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            // The header link ends here, before the rows. Rows sit beside the header inside the
            // group div, not inside the link, so a click on a row does not also count as a click
            // on the header.
            __builder.CloseComponent();
            // Writes this group's six rows only while its flag is true. The test sits inside the
            // group's div, so the rows become children of that div, between the header link and
            // the group's closing call. Moving the test outside that div would render the rows as
            // siblings of the group rather than members of it.
            if(KineticEnergyEquivalentSubMenu == true)
            {
            __builder.OpenElement(41, "div");
            // Child rows use nav-item with a trailing space and no group string. The group string
            // therefore styles the group's div, and a row's div gets no per-group class of its
            // own.
            __builder.AddAttribute(42, "class", "nav-item ");
            __builder.AddAttribute(43, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(44);
            // Child links carry nav-link without parent. This is how rows are told apart from
            // headers in the class list of the rendered anchors.
            __builder.AddComponentParameter(45, "class", "nav-link");
            __builder.AddComponentParameter(46, "href", "javascript:void(0)");
            // The row's click calls AddNewTab with a calculator component type and a title string.
            // The type picks the calculator, and the title is passed apart from it. This row
            // passes "Speed Sliding To Stop", while its visible label reads "Speed Sliding Stop",
            // so the two texts have to be edited separately.
            __builder.AddComponentParameter(47, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedSlidingStop>("Speed Sliding To Stop")));
            __builder.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Row label written as raw markup, with line breaks and indentation around the
                // words in the text node. This literal, not the title passed to AddNewTab, is what
                // the menu shows.
                __builder2.AddMarkupContent(49, "\r\n                        Speed Sliding Stop\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            // Whitespace between two rows, with its own sequence number. When a row is added or
            // removed, the whitespace frame beside it goes with it so the spacing stays the same.
            __builder.AddMarkupContent(50, "\r\n                ");
            __builder.OpenElement(51, "div");
            __builder.AddAttribute(52, "class", "nav-item ");
            __builder.AddAttribute(53, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(54);
            __builder.AddComponentParameter(55, "class", "nav-link");
            __builder.AddComponentParameter(56, "href", "javascript:void(0)");
            // VelocitySlidingStop is the velocity partner of the SpeedSlidingStop row above it.
            // This group lists one speed type and one velocity type per topic: sliding stop,
            // kinetic energy with weight, and combined.
            __builder.AddComponentParameter(57, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocitySlidingStop>("Velocity Sliding Stop")));
            __builder.AddAttribute(58, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(59, "\r\n                        Velocity Sliding Stop\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(60, "\r\n                ");
            __builder.OpenElement(61, "div");
            __builder.AddAttribute(62, "class", "nav-item ");
            __builder.AddAttribute(63, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(64);
            __builder.AddComponentParameter(65, "class", "nav-link");
            __builder.AddComponentParameter(66, "href", "javascript:void(0)");
            // VelocityKe and SpeedKe, on the next row, differ only in their first word, in the
            // type name and in the title. This pair is listed velocity first, while the sliding
            // and combined pairs are listed speed first.
            __builder.AddComponentParameter(67, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityKe>("Velocity with KE and Weight")));
            __builder.AddAttribute(68, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(69, "\r\n                        Velocity with KE and Weight\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(70, "\r\n                ");
            __builder.OpenElement(71, "div");
            __builder.AddAttribute(72, "class", "nav-item ");
            __builder.AddAttribute(73, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(74);
            __builder.AddComponentParameter(75, "class", "nav-link");
            __builder.AddComponentParameter(76, "href", "javascript:void(0)");
            __builder.AddComponentParameter(77, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedKe>("Speed with KE and Weight")));
            __builder.AddAttribute(78, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(79, "\r\n                        Speed with KE and Weight\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(80, "\r\n                ");
            __builder.OpenElement(81, "div");
            __builder.AddAttribute(82, "class", "nav-item ");
            __builder.AddAttribute(83, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(84);
            __builder.AddComponentParameter(85, "class", "nav-link");
            __builder.AddComponentParameter(86, "href", "javascript:void(0)");
            // SpeedCombined and the VelocityCombined row after it close the group. Their titles
            // match their labels word for word.
            __builder.AddComponentParameter(87, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedCombined>("Speed Combined")));
            __builder.AddAttribute(88, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(89, "\r\n                        Speed Combined\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(90, "\r\n                ");
            __builder.OpenElement(91, "div");
            __builder.AddAttribute(92, "class", "nav-item ");
            __builder.AddAttribute(93, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(94);
            __builder.AddComponentParameter(95, "class", "nav-link");
            __builder.AddComponentParameter(96, "href", "javascript:void(0)");
            __builder.AddComponentParameter(97, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityCombined>("Velocity Combined")));
            __builder.AddAttribute(98, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(99, "\r\n                        Velocity Combined\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            // Closes this group's div after the conditional block. Keeping this call after the
            // block is what holds the header and any open rows together inside one nav-item
            // element.
            __builder.CloseElement();
            __builder.AddMarkupContent(100, "\r\n\r\n        ");
            __builder.OpenElement(101, "div");
            // Conversions group: class from ConversionsString, flag ConversionsSubMenu. It follows
            // the same header-then-rows pattern as the group above.
            __builder.AddAttribute(102, "class", "nav-item " + ConversionsString);
            __builder.AddAttribute(103, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(104);
            __builder.AddComponentParameter(105, "class", "nav-link parent");
            __builder.AddComponentParameter(106, "href", "javascript:void(0)");
            // A click negates ConversionsSubMenu and triggers a new render. Opening Conversions
            // does not close Speed and Velocity, because the flags are independent.
            __builder.AddComponentParameter(107, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ConversionsSubMenu = !ConversionsSubMenu));
            __builder.AddAttribute(108, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(109, "\r\n                Conversions ");
                __builder2.OpenElement(110, "span");
                __builder2.AddAttribute(111, "b-tkmrmdhir9");
                __builder2.AddContent(112, ConversionsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // With ConversionsSubMenu true, two rows are written here. With it false, nothing is
            // written between the header and the group's closing call, and the renderer removes
            // any rows it had drawn on the previous render.
            if (ConversionsSubMenu == true)
            {
            __builder.OpenElement(113, "div");
            __builder.AddAttribute(114, "class", "nav-item ");
            __builder.AddAttribute(115, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(116);
            __builder.AddComponentParameter(117, "class", "nav-link");
            __builder.AddComponentParameter(118, "href", "javascript:void(0)");
            // The title "Velocity Convert" matches the row's label exactly. Where a title differs
            // from its label, the title is the text AddNewTab receives.
            __builder.AddComponentParameter(119, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityConvert>("Velocity Convert")));
            __builder.AddAttribute(120, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(121, "\r\n                        Velocity Convert\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            // The second row follows the first directly, with no whitespace frame between them.
            // That changes spacing only where the rows render inline.
            __builder.OpenElement(122, "div");
            __builder.AddAttribute(123, "class", "nav-item ");
            __builder.AddAttribute(124, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(125);
            __builder.AddComponentParameter(126, "class", "nav-link");
            __builder.AddComponentParameter(127, "href", "javascript:void(0)");
            __builder.AddComponentParameter(128, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedConvert>("Speed Convert")));
            __builder.AddAttribute(129, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(130, "\r\n                        Speed Convert\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(131, "\r\n\r\n        ");
            __builder.OpenElement(132, "div");
            // Grade and Superelevation group. Its class string is GradeSuperlevatationString,
            // while its flag is GradeSuperelevationSubMenu. The two members are spelt differently,
            // so a search by one spelling will not find the other.
            __builder.AddAttribute(133, "class", "nav-item " + GradeSuperlevatationString);
            __builder.AddAttribute(134, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(135);
            __builder.AddComponentParameter(136, "class", "nav-link parent");
            __builder.AddComponentParameter(137, "href", "javascript:void(0)");
            // A click negates GradeSuperelevationSubMenu. The header span reads the same flag, so
            // the sign and the rows agree in each render.
            __builder.AddComponentParameter(138, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => GradeSuperelevationSubMenu = !GradeSuperelevationSubMenu));
            __builder.AddAttribute(139, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(140, "\r\n                Grade and Superelevation ");
                __builder2.OpenElement(141, "span");
                __builder2.AddAttribute(142, "b-tkmrmdhir9");
                __builder2.AddContent(143, GradeSuperelevationSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Two rows, Grade and Superelevation. Each is titled with its own type name and
            // labelled with the same word.
            if (GradeSuperelevationSubMenu == true)
            {
            __builder.OpenElement(144, "div");
            __builder.AddAttribute(145, "class", "nav-item ");
            __builder.AddAttribute(146, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(147);
            __builder.AddComponentParameter(148, "class", "nav-link");
            __builder.AddComponentParameter(149, "href", "javascript:void(0)");
            __builder.AddComponentParameter(150, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Grade>("Grade")));
            __builder.AddAttribute(151, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(152, "\r\n                        Grade\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.OpenElement(153, "div");
            __builder.AddAttribute(154, "class", "nav-item ");
            __builder.AddAttribute(155, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(156);
            __builder.AddComponentParameter(157, "class", "nav-link");
            __builder.AddComponentParameter(158, "href", "javascript:void(0)");
            __builder.AddComponentParameter(159, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Superelevation>("Superelevation")));
            __builder.AddAttribute(160, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(161, "\r\n                        Superelevation\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            // Ends the Grade and Superelevation group. The blank markup that follows separates it
            // from the Center of Mass group.
            __builder.CloseElement();
            __builder.AddMarkupContent(162, "\r\n\r\n        ");
            __builder.OpenElement(163, "div");
            // Center of Mass group. The class string is CenterMassEquationString, singular, and
            // the flag is CenterMassEquationsSubMenu, plural. They are separate members.
            __builder.AddAttribute(164, "class", "nav-item " + CenterMassEquationString);
            __builder.AddAttribute(165, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(166);
            __builder.AddComponentParameter(167, "class", "nav-link parent");
            __builder.AddComponentParameter(168, "href", "javascript:void(0)");
            // A click negates CenterMassEquationsSubMenu, and the sign in the fragment below
            // follows it.
            __builder.AddComponentParameter(169, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CenterMassEquationsSubMenu = !CenterMassEquationsSubMenu));
            __builder.AddAttribute(170, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(171, "\r\n                Center of Mass Equations ");
                __builder2.OpenElement(172, "span");
                __builder2.AddAttribute(173, "b-tkmrmdhir9");
                __builder2.AddContent(174, CenterMassEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Four rows when open. The last word of each type, Front, Rear, Left or Right, matches
            // the last word of its title. They come in the order front, rear, left, right.
            if (CenterMassEquationsSubMenu == true)
            {
            __builder.OpenElement(175, "div");
            __builder.AddAttribute(176, "class", "nav-item ");
            __builder.AddAttribute(177, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(178);
            __builder.AddComponentParameter(179, "class", "nav-link");
            __builder.AddComponentParameter(180, "href", "javascript:void(0)");
            // CoMLongitudinalFront opens with the title "CoM Longitudinal Front". The row after
            // it, CoMLongitudinalRear, uses the same pattern with Rear.
            __builder.AddComponentParameter(181, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoMLongitudinalFront>("CoM Longitudinal Front")));
            __builder.AddAttribute(182, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(183, "\r\n                        CoM Longitudinal Front\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(184, "\r\n                ");
            __builder.OpenElement(185, "div");
            __builder.AddAttribute(186, "class", "nav-item ");
            __builder.AddAttribute(187, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(188);
            __builder.AddComponentParameter(189, "class", "nav-link");
            __builder.AddComponentParameter(190, "href", "javascript:void(0)");
            __builder.AddComponentParameter(191, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoMLongitudinalRear>("CoM Longitudinal Rear")));
            __builder.AddAttribute(192, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(193, "\r\n                        CoM Longitudinal Rear\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(194, "\r\n                ");
            __builder.OpenElement(195, "div");
            __builder.AddAttribute(196, "class", "nav-item ");
            __builder.AddAttribute(197, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(198);
            __builder.AddComponentParameter(199, "class", "nav-link");
            __builder.AddComponentParameter(200, "href", "javascript:void(0)");
            // The lateral pair starts here: CoMLateralLeft, then CoMLateralRight on the next row.
            __builder.AddComponentParameter(201, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoMLateralLeft>("CoM Lateral Left")));
            __builder.AddAttribute(202, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(203, "\r\n                        CoM Lateral Left\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(204, "\r\n                ");
            __builder.OpenElement(205, "div");
            __builder.AddAttribute(206, "class", "nav-item ");
            __builder.AddAttribute(207, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(208);
            __builder.AddComponentParameter(209, "class", "nav-link");
            __builder.AddComponentParameter(210, "href", "javascript:void(0)");
            __builder.AddComponentParameter(211, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoMLateralRight>("CoM Lateral Right")));
            __builder.AddAttribute(212, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(213, "\r\n                        CoM Lateral Right\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(214, "\r\n\r\n        ");
            __builder.OpenElement(215, "div");
            // Acceleration/Deceleration Rate group, with class string
            // AccelerationDecelerationRateString and flag AccelerationDecelerationRateSubMenu.
            __builder.AddAttribute(216, "class", "nav-item " + AccelerationDecelerationRateString);
            __builder.AddAttribute(217, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(218);
            __builder.AddComponentParameter(219, "class", "nav-link parent");
            __builder.AddComponentParameter(220, "href", "javascript:void(0)");
            __builder.AddComponentParameter(221, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AccelerationDecelerationRateSubMenu = !AccelerationDecelerationRateSubMenu));
            __builder.AddAttribute(222, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(223, "\r\n                Acceleration/Deceleration Rate ");
                __builder2.OpenElement(224, "span");
                __builder2.AddAttribute(225, "b-tkmrmdhir9");
                __builder2.AddContent(226, AccelerationDecelerationRateSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // This group has a single row. Opening it adds one link, and the header still switches
            // between "-" and "+" like the groups with many rows.
            if (AccelerationDecelerationRateSubMenu == true)
            {
            __builder.OpenElement(227, "div");
            __builder.AddAttribute(228, "class", "nav-item ");
            __builder.AddAttribute(229, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(230);
            __builder.AddComponentParameter(231, "class", "nav-link");
            __builder.AddComponentParameter(232, "href", "javascript:void(0)");
            // The tab title puts spaces around the slash, "Acceleration / Deceleration Rate",
            // while the header label above has none. The row's own label uses the spaced form.
            __builder.AddComponentParameter(233, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<AccelerationDecelerationRate>("Acceleration / Deceleration Rate")));
            __builder.AddAttribute(234, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(235, "\r\n                        Acceleration / Deceleration Rate\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(236, "\r\n\r\n        ");
            __builder.OpenElement(237, "div");
            // The friction group's class and flag are named AccelerationDecelerationFactorsString
            // and AccelerationDecelerationFactorsSubMenu, which do not match its header text. A
            // search by the header wording will not find them.
            __builder.AddAttribute(238, "class", "nav-item " + AccelerationDecelerationFactorsString);
            __builder.AddAttribute(239, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(240);
            __builder.AddComponentParameter(241, "class", "nav-link parent");
            __builder.AddComponentParameter(242, "href", "javascript:void(0)");
            // A click negates AccelerationDecelerationFactorsSubMenu, and the menu renders again
            // with seven rows shown or hidden below.
            __builder.AddComponentParameter(243, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AccelerationDecelerationFactorsSubMenu = !AccelerationDecelerationFactorsSubMenu));
            __builder.AddAttribute(244, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(245, "\r\n                Coeficient of Friction ");
                __builder2.OpenElement(246, "span");
                __builder2.AddAttribute(247, "b-tkmrmdhir9");
                __builder2.AddContent(248, AccelerationDecelerationFactorsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Seven rows when open, all with types starting with CoF. Several titles name a method
            // or an input rather than the type: CoFPull opens "Drag Sled", CoFSkid opens "Skid
            // Testing", and CoFHiLo opens "With Starting and Ending Velocity".
            if (AccelerationDecelerationFactorsSubMenu == true)
            {
            __builder.OpenElement(249, "div");
            __builder.AddAttribute(250, "class", "nav-item ");
            __builder.AddAttribute(251, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(252);
            __builder.AddComponentParameter(253, "class", "nav-link");
            __builder.AddComponentParameter(254, "href", "javascript:void(0)");
            // CoFMain is the first row. Its title, "Coefficient of Friction Adjustments", is the
            // same text as its label.
            __builder.AddComponentParameter(255, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFMain>("Coefficient of Friction Adjustments")));
            __builder.AddAttribute(256, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(257, "\r\n                        Coefficient of Friction Adjustments\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(258, "\r\n                ");
            __builder.OpenElement(259, "div");
            __builder.AddAttribute(260, "class", "nav-item ");
            __builder.AddAttribute(261, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(262);
            __builder.AddComponentParameter(263, "class", "nav-link");
            __builder.AddComponentParameter(264, "href", "javascript:void(0)");
            __builder.AddComponentParameter(265, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFPull>("Drag Sled")));
            __builder.AddAttribute(266, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(267, "\r\n                         Drag Sled\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(268, "\r\n                ");
            __builder.OpenElement(269, "div");
            __builder.AddAttribute(270, "class", "nav-item ");
            __builder.AddAttribute(271, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(272);
            __builder.AddComponentParameter(273, "class", "nav-link");
            __builder.AddComponentParameter(274, "href", "javascript:void(0)");
            __builder.AddComponentParameter(275, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFSkid>("Skid Testing")));
            __builder.AddAttribute(276, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(277, "\r\n                        Skid Testing\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(278, "\r\n                ");
            __builder.OpenElement(279, "div");
            __builder.AddAttribute(280, "class", "nav-item ");
            __builder.AddAttribute(281, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(282);
            __builder.AddComponentParameter(283, "class", "nav-link");
            __builder.AddComponentParameter(284, "href", "javascript:void(0)");
            // CoFAccel opens the velocity variant, and CoFDist, on the next row, opens the
            // distance variant. The titles, not the type names, say which input each one uses.
            __builder.AddComponentParameter(285, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFAccel>("Accel/Decel Factor with Velocity")));
            __builder.AddAttribute(286, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(287, "\r\n                        Accel/Decel Factor with Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(288, "\r\n                ");
            __builder.OpenElement(289, "div");
            __builder.AddAttribute(290, "class", "nav-item ");
            __builder.AddAttribute(291, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(292);
            __builder.AddComponentParameter(293, "class", "nav-link");
            __builder.AddComponentParameter(294, "href", "javascript:void(0)");
            __builder.AddComponentParameter(295, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFDist>("Accel/Decel Factor with Distance")));
            __builder.AddAttribute(296, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(297, "\r\n                        Accel/Decel Factor with Distance\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(298, "\r\n                ");
            __builder.OpenElement(299, "div");
            __builder.AddAttribute(300, "class", "nav-item ");
            __builder.AddAttribute(301, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(302);
            __builder.AddComponentParameter(303, "class", "nav-link");
            __builder.AddComponentParameter(304, "href", "javascript:void(0)");
            // CoFHiLo's title reads "With Starting and Ending Velocity", without the group's
            // subject. In a tab, that title appears without the friction group's header beside it.
            __builder.AddComponentParameter(305, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFHiLo>("With Starting and Ending Velocity")));
            __builder.AddAttribute(306, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(307, "\r\n                        With Starting and Ending Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(308, "\r\n                ");
            __builder.OpenElement(309, "div");
            __builder.AddAttribute(310, "class", "nav-item ");
            __builder.AddAttribute(311, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(312);
            __builder.AddComponentParameter(313, "class", "nav-link");
            __builder.AddComponentParameter(314, "href", "javascript:void(0)");
            // CoFRate closes the group, and its title says the rate is known.
            __builder.AddComponentParameter(315, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CoFRate>("Accel/Decel Rate is Known")));
            __builder.AddAttribute(316, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(317, "\r\n                        Accel/Decel Rate is Known\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(318, "\r\n\r\n\r\n        ");
            __builder.OpenElement(319, "div");
            // Kinetic Energy and Work group, with class string KineticEnergyWorkString and flag
            // KineticEnergyWorkSubMenu.
            __builder.AddAttribute(320, "class", "nav-item " + KineticEnergyWorkString);
            __builder.AddAttribute(321, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(322);
            __builder.AddComponentParameter(323, "class", "nav-link parent");
            __builder.AddComponentParameter(324, "href", "javascript:void(0)");
            __builder.AddComponentParameter(325, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => KineticEnergyWorkSubMenu = !KineticEnergyWorkSubMenu));
            __builder.AddAttribute(326, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(327, "\r\n                Kinetic Energy and Work ");
                __builder2.OpenElement(328, "span");
                __builder2.AddAttribute(329, "b-tkmrmdhir9");
                __builder2.AddContent(330, KineticEnergyWorkSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Four rows: two kinetic energy calculators, then two work calculators.
            if (KineticEnergyWorkSubMenu == true)
            {
            __builder.OpenElement(331, "div");
            __builder.AddAttribute(332, "class", "nav-item ");
            __builder.AddAttribute(333, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(334);
            __builder.AddComponentParameter(335, "class", "nav-link");
            __builder.AddComponentParameter(336, "href", "javascript:void(0)");
            // KineticEnergy and KineticEnergyS, on the next row, are told apart by the parenthesis
            // in their titles: Mass/Velocity for the first, Speed/Weight for the second.
            __builder.AddComponentParameter(337, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<KineticEnergy>("Kinetic Energy (Mass/Velocity)")));
            __builder.AddAttribute(338, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(339, "\r\n                        Kinetic Energy (Mass/Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(340, "\r\n                ");
            __builder.OpenElement(341, "div");
            __builder.AddAttribute(342, "class", "nav-item ");
            __builder.AddAttribute(343, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(344);
            __builder.AddComponentParameter(345, "class", "nav-link");
            __builder.AddComponentParameter(346, "href", "javascript:void(0)");
            __builder.AddComponentParameter(347, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<KineticEnergyS>("Kinetic Energy (Speed/Weight)")));
            __builder.AddAttribute(348, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(349, "\r\n                        Kinetic Energy (Speed/Weight)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(350, "\r\n                ");
            __builder.OpenElement(351, "div");
            __builder.AddAttribute(352, "class", "nav-item ");
            __builder.AddAttribute(353, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(354);
            __builder.AddComponentParameter(355, "class", "nav-link");
            __builder.AddComponentParameter(356, "href", "javascript:void(0)");
            // WorkCoF opens "Work (Sliding Work Energy)", and Work, on the next row, opens "Work".
            // Both titles begin with Work, so the parenthesis is what tells their tabs apart.
            __builder.AddComponentParameter(357, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<WorkCoF>("Work (Sliding Work Energy)")));
            __builder.AddAttribute(358, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(359, "\r\n                        Work (Sliding Work Energy)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(360, "\r\n                ");
            __builder.OpenElement(361, "div");
            __builder.AddAttribute(362, "class", "nav-item ");
            __builder.AddAttribute(363, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(364);
            __builder.AddComponentParameter(365, "class", "nav-link");
            __builder.AddComponentParameter(366, "href", "javascript:void(0)");
            __builder.AddComponentParameter(367, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Work>("Work")));
            __builder.AddAttribute(368, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(369, "\r\n                        Work\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(370, "\r\n\r\n        ");
            __builder.OpenElement(371, "div");
            // Constant, Uniform, or Average Motion group, with class string
            // ConstantUniformAverageKinematicEquationsString and flag
            // ConstantUniformAverageKinematicEquationsSubMenu.
            __builder.AddAttribute(372, "class", "nav-item " + ConstantUniformAverageKinematicEquationsString);
            __builder.AddAttribute(373, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(374);
            __builder.AddComponentParameter(375, "class", "nav-link parent");
            __builder.AddComponentParameter(376, "href", "javascript:void(0)");
            __builder.AddComponentParameter(377, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ConstantUniformAverageKinematicEquationsSubMenu = !ConstantUniformAverageKinematicEquationsSubMenu));
            __builder.AddAttribute(378, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(379, "\r\n                Constant, Uniform, or Average Motion ");
                __builder2.OpenElement(380, "span");
                __builder2.AddAttribute(381, "b-tkmrmdhir9");
                __builder2.AddContent(382, ConstantUniformAverageKinematicEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Three rows: VelocityConst, TimeConst and DistanceConst. Each title starts with
            // Constant, and each label repeats its title.
            if (ConstantUniformAverageKinematicEquationsSubMenu == true)
            {
            __builder.OpenElement(383, "div");
            __builder.AddAttribute(384, "class", "nav-item ");
            __builder.AddAttribute(385, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(386);
            __builder.AddComponentParameter(387, "class", "nav-link");
            __builder.AddComponentParameter(388, "href", "javascript:void(0)");
            __builder.AddComponentParameter(389, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityConst>("Constant Velocity")));
            __builder.AddAttribute(390, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(391, "\r\n                        Constant Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(392, "\r\n                ");
            __builder.OpenElement(393, "div");
            __builder.AddAttribute(394, "class", "nav-item ");
            __builder.AddAttribute(395, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(396);
            __builder.AddComponentParameter(397, "class", "nav-link");
            __builder.AddComponentParameter(398, "href", "javascript:void(0)");
            __builder.AddComponentParameter(399, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeConst>("Constant Time")));
            __builder.AddAttribute(400, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(401, "\r\n                        Constant Time\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(402, "\r\n                ");
            __builder.OpenElement(403, "div");
            __builder.AddAttribute(404, "class", "nav-item ");
            __builder.AddAttribute(405, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(406);
            __builder.AddComponentParameter(407, "class", "nav-link");
            __builder.AddComponentParameter(408, "href", "javascript:void(0)");
            __builder.AddComponentParameter(409, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceConst>("Constant Distance")));
            __builder.AddAttribute(410, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(411, "\r\n                        Constant Distance\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(412, "\r\n\r\n        ");
            __builder.OpenElement(413, "div");
            // The group labelled Time uses TimeDistanceEquationsString and
            // TimeDistanceEquationsSubMenu, although its rows are all time calculators. The
            // Distance group below has members of its own.
            __builder.AddAttribute(414, "class", "nav-item " + TimeDistanceEquationsString);
            __builder.AddAttribute(415, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(416);
            __builder.AddComponentParameter(417, "class", "nav-link parent");
            __builder.AddComponentParameter(418, "href", "javascript:void(0)");
            __builder.AddComponentParameter(419, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => TimeDistanceEquationsSubMenu = !TimeDistanceEquationsSubMenu));
            __builder.AddAttribute(420, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(421, "\r\n                Time ");
                __builder2.OpenElement(422, "span");
                __builder2.AddAttribute(423, "b-tkmrmdhir9");
                __builder2.AddContent(424, TimeDistanceEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Four rows: TimeA opens "Time from Acceleration / Deceleration Rate", TimeD "Time
            // from Distance and Friction", TimeG "Time from Velocity and Friction", and TimeV
            // "Time from Change in Velocity".
            if (TimeDistanceEquationsSubMenu == true)
            {
            __builder.OpenElement(425, "div");
            __builder.AddAttribute(426, "class", "nav-item ");
            __builder.AddAttribute(427, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(428);
            __builder.AddComponentParameter(429, "class", "nav-link");
            __builder.AddComponentParameter(430, "href", "javascript:void(0)");
            __builder.AddComponentParameter(431, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeA>("Time from Acceleration / Deceleration Rate")));
            __builder.AddAttribute(432, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(433, "\r\n                        Time from Acceleration / Deceleration Rate\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(434, "\r\n                ");
            __builder.OpenElement(435, "div");
            __builder.AddAttribute(436, "class", "nav-item ");
            __builder.AddAttribute(437, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(438);
            __builder.AddComponentParameter(439, "class", "nav-link");
            __builder.AddComponentParameter(440, "href", "javascript:void(0)");
            __builder.AddComponentParameter(441, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeD>("Time from Distance and Friction")));
            __builder.AddAttribute(442, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(443, "\r\n                        Time from Distance and Friction\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(444, "\r\n                ");
            __builder.OpenElement(445, "div");
            __builder.AddAttribute(446, "class", "nav-item ");
            __builder.AddAttribute(447, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(448);
            __builder.AddComponentParameter(449, "class", "nav-link");
            __builder.AddComponentParameter(450, "href", "javascript:void(0)");
            __builder.AddComponentParameter(451, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeG>("Time from Velocity and Friction")));
            __builder.AddAttribute(452, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(453, "\r\n                        Time from Velocity and Friction\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(454, "\r\n                ");
            __builder.OpenElement(455, "div");
            __builder.AddAttribute(456, "class", "nav-item ");
            __builder.AddAttribute(457, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(458);
            __builder.AddComponentParameter(459, "class", "nav-link");
            __builder.AddComponentParameter(460, "href", "javascript:void(0)");
            __builder.AddComponentParameter(461, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeV>("Time from Change in Velocity")));
            __builder.AddAttribute(462, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(463, "\r\n                        Time from Change in Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(464, "\r\n\r\n        ");
            __builder.OpenElement(465, "div");
            // Distance group, with class string DistanceEquationsString and flag
            // DistanceEquationsSubMenu.
            __builder.AddAttribute(466, "class", "nav-item " + DistanceEquationsString);
            __builder.AddAttribute(467, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(468);
            __builder.AddComponentParameter(469, "class", "nav-link parent");
            __builder.AddComponentParameter(470, "href", "javascript:void(0)");
            __builder.AddComponentParameter(471, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => DistanceEquationsSubMenu = !DistanceEquationsSubMenu));
            __builder.AddAttribute(472, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(473, "\r\n                Distance ");
                __builder2.OpenElement(474, "span");
                __builder2.AddAttribute(475, "b-tkmrmdhir9");
                __builder2.AddContent(476, DistanceEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Eight rows when open. The last two, TimeVa and TimeS, have titles beginning with
            // Time, yet they sit in this group. A row's group is set only by which conditional
            // block writes it, so moving a row means moving its whole div, link and label block.
            if (DistanceEquationsSubMenu == true)
            {
            __builder.OpenElement(477, "div");
            __builder.AddAttribute(478, "class", "nav-item ");
            __builder.AddAttribute(479, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(480);
            __builder.AddComponentParameter(481, "class", "nav-link");
            __builder.AddComponentParameter(482, "href", "javascript:void(0)");
            __builder.AddComponentParameter(483, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Distance>("Distance to Stop")));
            __builder.AddAttribute(484, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(485, "\r\n                        Distance to Stop\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(486, "\r\n                ");
            __builder.OpenElement(487, "div");
            __builder.AddAttribute(488, "class", "nav-item ");
            __builder.AddAttribute(489, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(490);
            __builder.AddComponentParameter(491, "class", "nav-link");
            __builder.AddComponentParameter(492, "href", "javascript:void(0)");
            // Distance and DistanceV both have titles about distance to stop. DistanceV's title
            // adds "from Velocity".
            __builder.AddComponentParameter(493, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceV>("Distance to Stop from Velocity")));
            __builder.AddAttribute(494, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(495, "\r\n                        Distance to Stop from Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(496, "\r\n                ");
            __builder.OpenElement(497, "div");
            __builder.AddAttribute(498, "class", "nav-item ");
            __builder.AddAttribute(499, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(500);
            __builder.AddComponentParameter(501, "class", "nav-link");
            __builder.AddComponentParameter(502, "href", "javascript:void(0)");
            __builder.AddComponentParameter(503, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceT>("Distance from Acceleration and Time")));
            __builder.AddAttribute(504, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(505, "\r\n                        Distance from Acceleration and Time\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(506, "\r\n                ");
            __builder.OpenElement(507, "div");
            __builder.AddAttribute(508, "class", "nav-item ");
            __builder.AddAttribute(509, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(510);
            __builder.AddComponentParameter(511, "class", "nav-link");
            __builder.AddComponentParameter(512, "href", "javascript:void(0)");
            // DistanceAT is titled "from Friction and Time", and DistanceT, the row before it, is
            // titled "from Acceleration and Time". The type argument sets which calculator opens.
            __builder.AddComponentParameter(513, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceAT>("Distance from Friction and Time")));
            __builder.AddAttribute(514, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(515, "\r\n                        Distance from Friction and Time\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(516, "\r\n                ");
            __builder.OpenElement(517, "div");
            __builder.AddAttribute(518, "class", "nav-item ");
            __builder.AddAttribute(519, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(520);
            __builder.AddComponentParameter(521, "class", "nav-link");
            __builder.AddComponentParameter(522, "href", "javascript:void(0)");
            __builder.AddComponentParameter(523, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceVa>("Distance from Velocity, Acceleration and Time")));
            __builder.AddAttribute(524, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(525, "\r\n                        Distance from Velocity, Acceleration and Time\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(526, "\r\n                ");
            __builder.OpenElement(527, "div");
            __builder.AddAttribute(528, "class", "nav-item ");
            __builder.AddAttribute(529, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(530);
            __builder.AddComponentParameter(531, "class", "nav-link");
            __builder.AddComponentParameter(532, "href", "javascript:void(0)");
            __builder.AddComponentParameter(533, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceVt>("Distance from Velocity, Friction and Time")));
            __builder.AddAttribute(534, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(535, "\r\n                        Distance from Velocity, Friction and Time\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(536, "\r\n                ");
            __builder.OpenElement(537, "div");
            __builder.AddAttribute(538, "class", "nav-item ");
            __builder.AddAttribute(539, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(540);
            __builder.AddComponentParameter(541, "class", "nav-link");
            __builder.AddComponentParameter(542, "href", "javascript:void(0)");
            // TimeVa's title names CyneNia, the same term used by rows in the Change in
            // Velocity/Speed group further down.
            __builder.AddComponentParameter(543, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeVa>("Time from CyneNia and Acceleration")));
            __builder.AddAttribute(544, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(545, "\r\n                        Time from CyneNia and Acceleration\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(546, "\r\n                ");
            __builder.OpenElement(547, "div");
            __builder.AddAttribute(548, "class", "nav-item ");
            __builder.AddAttribute(549, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(550);
            __builder.AddComponentParameter(551, "class", "nav-link");
            __builder.AddComponentParameter(552, "href", "javascript:void(0)");
            __builder.AddComponentParameter(553, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TimeS>("Time from Speed Change and Friction")));
            __builder.AddAttribute(554, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(555, "\r\n                        Time from Speed Change and Friction\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(556, "\r\n\r\n        ");
            __builder.OpenElement(557, "div");
            // Critical Speed group, with class string CriticalSpeedFormulasString and flag
            // CriticalSpeedFormulasSubMenu.
            __builder.AddAttribute(558, "class", "nav-item " + CriticalSpeedFormulasString);
            __builder.AddAttribute(559, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(560);
            __builder.AddComponentParameter(561, "class", "nav-link parent");
            __builder.AddComponentParameter(562, "href", "javascript:void(0)");
            __builder.AddComponentParameter(563, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => CriticalSpeedFormulasSubMenu = !CriticalSpeedFormulasSubMenu));
            __builder.AddAttribute(564, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(565, "\r\n                Critical Speed ");
                __builder2.OpenElement(566, "span");
                __builder2.AddAttribute(567, "b-tkmrmdhir9");
                __builder2.AddContent(568, CriticalSpeedFormulasSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Five rows: RadiusOfCircle, then a speed and velocity pair, then a superelevation
            // pair in the same speed-then-velocity order.
            if (CriticalSpeedFormulasSubMenu == true)
            {
            __builder.OpenElement(569, "div");
            __builder.AddAttribute(570, "class", "nav-item ");
            __builder.AddAttribute(571, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(572);
            __builder.AddComponentParameter(573, "class", "nav-link");
            __builder.AddComponentParameter(574, "href", "javascript:void(0)");
            __builder.AddComponentParameter(575, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<RadiusOfCircle>("Radius of Circle")));
            __builder.AddAttribute(576, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(577, "\r\n                        Radius of Circle\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(578, "\r\n                ");
            __builder.OpenElement(579, "div");
            __builder.AddAttribute(580, "class", "nav-item ");
            __builder.AddAttribute(581, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(582);
            __builder.AddComponentParameter(583, "class", "nav-link");
            __builder.AddComponentParameter(584, "href", "javascript:void(0)");
            __builder.AddComponentParameter(585, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedCs>("Speed Critical Speed")));
            __builder.AddAttribute(586, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(587, "\r\n                        Speed Critical Speed\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(588, "\r\n                ");
            __builder.OpenElement(589, "div");
            __builder.AddAttribute(590, "class", "nav-item ");
            __builder.AddAttribute(591, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(592);
            __builder.AddComponentParameter(593, "class", "nav-link");
            __builder.AddComponentParameter(594, "href", "javascript:void(0)");
            __builder.AddComponentParameter(595, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityCs>("Velocity Critical Speed")));
            __builder.AddAttribute(596, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(597, "\r\n                        Velocity Critical Speed\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(598, "\r\n                ");
            __builder.OpenElement(599, "div");
            __builder.AddAttribute(600, "class", "nav-item ");
            __builder.AddAttribute(601, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(602);
            __builder.AddComponentParameter(603, "class", "nav-link");
            __builder.AddComponentParameter(604, "href", "javascript:void(0)");
            __builder.AddComponentParameter(605, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedSe>("Speed with Superelevation")));
            __builder.AddAttribute(606, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(607, "\r\n                        Speed with Superelevation\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(608, "\r\n                ");
            __builder.OpenElement(609, "div");
            __builder.AddAttribute(610, "class", "nav-item ");
            __builder.AddAttribute(611, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(612);
            __builder.AddComponentParameter(613, "class", "nav-link");
            __builder.AddComponentParameter(614, "href", "javascript:void(0)");
            __builder.AddComponentParameter(615, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocitySe>("Velocity with Superelevation")));
            __builder.AddAttribute(616, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(617, "\r\n                        Velocity with Superelevation\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(618, "\r\n\r\n        ");
            __builder.OpenElement(619, "div");
            // Airborne group, with class string AirborneEquationsString and flag
            // AirborneEquationsSubMenu.
            __builder.AddAttribute(620, "class", "nav-item " + AirborneEquationsString);
            __builder.AddAttribute(621, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(622);
            __builder.AddComponentParameter(623, "class", "nav-link parent");
            __builder.AddComponentParameter(624, "href", "javascript:void(0)");
            __builder.AddComponentParameter(625, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AirborneEquationsSubMenu = !AirborneEquationsSubMenu));
            __builder.AddAttribute(626, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(627, "\r\n                Airborne ");
                __builder2.OpenElement(628, "span");
                __builder2.AddAttribute(629, "b-tkmrmdhir9");
                __builder2.AddContent(630, AirborneEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Seven rows: airborne, fall and level pairs, each listed speed then velocity, then
            // Apogee on its own.
            if (AirborneEquationsSubMenu == true)
            {
            __builder.OpenElement(631, "div");
            __builder.AddAttribute(632, "class", "nav-item ");
            __builder.AddAttribute(633, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(634);
            __builder.AddComponentParameter(635, "class", "nav-link");
            __builder.AddComponentParameter(636, "href", "javascript:void(0)");
            __builder.AddComponentParameter(637, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedAir>("Speed Airborne")));
            __builder.AddAttribute(638, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(639, "\r\n                        Speed Airborne\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(640, "\r\n                ");
            __builder.OpenElement(641, "div");
            __builder.AddAttribute(642, "class", "nav-item ");
            __builder.AddAttribute(643, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(644);
            __builder.AddComponentParameter(645, "class", "nav-link");
            __builder.AddComponentParameter(646, "href", "javascript:void(0)");
            __builder.AddComponentParameter(647, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityAir>("Velocity Airborne")));
            __builder.AddAttribute(648, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(649, "\r\n                        Velocity Airborne\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(650, "\r\n                ");
            __builder.OpenElement(651, "div");
            __builder.AddAttribute(652, "class", "nav-item ");
            __builder.AddAttribute(653, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(654);
            __builder.AddComponentParameter(655, "class", "nav-link");
            __builder.AddComponentParameter(656, "href", "javascript:void(0)");
            __builder.AddComponentParameter(657, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedFall>("Speed Fall")));
            __builder.AddAttribute(658, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(659, "\r\n                        Speed Fall\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(660, "\r\n                ");
            __builder.OpenElement(661, "div");
            __builder.AddAttribute(662, "class", "nav-item ");
            __builder.AddAttribute(663, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(664);
            __builder.AddComponentParameter(665, "class", "nav-link");
            __builder.AddComponentParameter(666, "href", "javascript:void(0)");
            __builder.AddComponentParameter(667, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityFall>("Velocity Fall")));
            __builder.AddAttribute(668, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(669, "\r\n                        Velocity Fall\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(670, "\r\n                ");
            __builder.OpenElement(671, "div");
            __builder.AddAttribute(672, "class", "nav-item ");
            __builder.AddAttribute(673, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(674);
            __builder.AddComponentParameter(675, "class", "nav-link");
            __builder.AddComponentParameter(676, "href", "javascript:void(0)");
            __builder.AddComponentParameter(677, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedAirLevel>("Speed Airborne Level")));
            __builder.AddAttribute(678, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(679, "\r\n                        Speed Airborne Level\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(680, "\r\n                ");
            __builder.OpenElement(681, "div");
            __builder.AddAttribute(682, "class", "nav-item ");
            __builder.AddAttribute(683, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(684);
            __builder.AddComponentParameter(685, "class", "nav-link");
            __builder.AddComponentParameter(686, "href", "javascript:void(0)");
            __builder.AddComponentParameter(687, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityAirLevel>("Velocity Airborne Level")));
            __builder.AddAttribute(688, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(689, "\r\n                        Velocity Airborne Level\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(690, "\r\n                ");
            __builder.OpenElement(691, "div");
            __builder.AddAttribute(692, "class", "nav-item ");
            __builder.AddAttribute(693, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(694);
            __builder.AddComponentParameter(695, "class", "nav-link");
            __builder.AddComponentParameter(696, "href", "javascript:void(0)");
            // Apogee is the last row of the Airborne group. Its title is a single word, matching
            // its label.
            __builder.AddComponentParameter(697, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Apogee>("Apogee")));
            __builder.AddAttribute(698, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(699, "\r\n                        Apogee\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(700, "\r\n\r\n        ");
            __builder.OpenElement(701, "div");
            __builder.AddAttribute(702, "class", "nav-item " + MiscellaneousEquationsString);
            __builder.AddAttribute(703, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(704);
            __builder.AddComponentParameter(705, "class", "nav-link parent");
            __builder.AddComponentParameter(706, "href", "javascript:void(0)");
            __builder.AddComponentParameter(707, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => MiscellaneousEquationsSubMenu = !MiscellaneousEquationsSubMenu));
            __builder.AddAttribute(708, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(709, "\r\n                Miscellaneous Equations ");
                __builder2.OpenElement(710, "span");
                __builder2.AddAttribute(711, "b-tkmrmdhir9");
                __builder2.AddContent(712, MiscellaneousEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(713, "\r\n\r\n        ");
            __builder.OpenElement(714, "div");
            // Angle and Percent of Grade Conversions group, with class string
            // AnglePercentGradeConversionsString and flag AnglePercentGradeConversionsSubMenu.
            __builder.AddAttribute(715, "class", "nav-item " + AnglePercentGradeConversionsString);
            __builder.AddAttribute(716, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(717);
            __builder.AddComponentParameter(718, "class", "nav-link parent");
            __builder.AddComponentParameter(719, "href", "javascript:void(0)");
            __builder.AddComponentParameter(720, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AnglePercentGradeConversionsSubMenu = !AnglePercentGradeConversionsSubMenu));
            __builder.AddAttribute(721, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(722, "\r\n                Angle and Percent of Grade Conversions ");
                __builder2.OpenElement(723, "span");
                __builder2.AddAttribute(724, "b-tkmrmdhir9");
                __builder2.AddContent(725, AnglePercentGradeConversionsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Two rows, GradeAngleDegrees and GradePercent. These are different types from the
            // Grade row in the Grade and Superelevation group.
            if (AnglePercentGradeConversionsSubMenu == true)
            {
            __builder.OpenElement(726, "div");
            __builder.AddAttribute(727, "class", "nav-item ");
            __builder.AddAttribute(728, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(729);
            __builder.AddComponentParameter(730, "class", "nav-link");
            __builder.AddComponentParameter(731, "href", "javascript:void(0)");
            __builder.AddComponentParameter(732, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<GradeAngleDegrees>("Grade Angle in Degrees")));
            __builder.AddAttribute(733, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(734, "\r\n                        Grade Angle in Degrees\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(735, "\r\n                ");
            __builder.OpenElement(736, "div");
            __builder.AddAttribute(737, "class", "nav-item ");
            __builder.AddAttribute(738, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(739);
            __builder.AddComponentParameter(740, "class", "nav-link");
            __builder.AddComponentParameter(741, "href", "javascript:void(0)");
            __builder.AddComponentParameter(742, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<GradePercent>("Grade Percent")));
            __builder.AddAttribute(743, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(744, "\r\n                        Grade Percent\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(745, "\r\n\r\n        ");
            __builder.OpenElement(746, "div");
            // Swerve to Avoid group, with class string SwerveAvoidEquationString and flag
            // SwerveAvoidEquationSubMenu.
            __builder.AddAttribute(747, "class", "nav-item " + SwerveAvoidEquationString);
            __builder.AddAttribute(748, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(749);
            __builder.AddComponentParameter(750, "class", "nav-link parent");
            __builder.AddComponentParameter(751, "href", "javascript:void(0)");
            __builder.AddComponentParameter(752, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => SwerveAvoidEquationSubMenu = !SwerveAvoidEquationSubMenu));
            __builder.AddAttribute(753, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(754, "\r\n                Swerve to Avoid (Lane Change) ");
                __builder2.OpenElement(755, "span");
                __builder2.AddAttribute(756, "b-tkmrmdhir9");
                __builder2.AddContent(757, SwerveAvoidEquationSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Four rows: DistanceSwerve, PropensityToRoll, and two velocity-to-roll calculators.
            if (SwerveAvoidEquationSubMenu == true)
            {
            __builder.OpenElement(758, "div");
            __builder.AddAttribute(759, "class", "nav-item ");
            __builder.AddAttribute(760, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(761);
            __builder.AddComponentParameter(762, "class", "nav-link");
            __builder.AddComponentParameter(763, "href", "javascript:void(0)");
            __builder.AddComponentParameter(764, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DistanceSwerve>("Distance to Swerve")));
            __builder.AddAttribute(765, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(766, "\r\n                        Distance to Swerve\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(767, "\r\n                ");
            __builder.OpenElement(768, "div");
            __builder.AddAttribute(769, "class", "nav-item ");
            __builder.AddAttribute(770, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(771);
            __builder.AddComponentParameter(772, "class", "nav-link");
            __builder.AddComponentParameter(773, "href", "javascript:void(0)");
            __builder.AddComponentParameter(774, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<PropensityToRoll>("Propensity to Roll")));
            __builder.AddAttribute(775, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(776, "\r\n                        Propensity to Roll\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(777, "\r\n                ");
            __builder.OpenElement(778, "div");
            __builder.AddAttribute(779, "class", "nav-item ");
            __builder.AddAttribute(780, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(781);
            __builder.AddComponentParameter(782, "class", "nav-link");
            __builder.AddComponentParameter(783, "href", "javascript:void(0)");
            // VelocityRoll is titled "from Propensity", and VelocityRollProp, next, is titled
            // "from Track/CG". The type names and titles do not line up word for word, so the type
            // argument, not the title, decides which calculator opens.
            __builder.AddComponentParameter(784, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityRoll>("Velocity to Roll (from Propensity)")));
            __builder.AddAttribute(785, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(786, "\r\n                        Velocity to Roll (from Propensity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(787, "\r\n                ");
            __builder.OpenElement(788, "div");
            __builder.AddAttribute(789, "class", "nav-item ");
            __builder.AddAttribute(790, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(791);
            __builder.AddComponentParameter(792, "class", "nav-link");
            __builder.AddComponentParameter(793, "href", "javascript:void(0)");
            __builder.AddComponentParameter(794, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityRollProp>("Velocity to Roll (from Track/CG)")));
            __builder.AddAttribute(795, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(796, "\r\n                        Velocity to Roll (from Track/CG)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(797, "\r\n\r\n        ");
            __builder.OpenElement(798, "div");
            // Pedestrian and Bicycle group, with class string PedestrianBicycleEquationsString and
            // flag PedestrianBicycleEquationsSubMenu.
            __builder.AddAttribute(799, "class", "nav-item " + PedestrianBicycleEquationsString);
            __builder.AddAttribute(800, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(801);
            __builder.AddComponentParameter(802, "class", "nav-link parent");
            __builder.AddComponentParameter(803, "href", "javascript:void(0)");
            __builder.AddComponentParameter(804, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => PedestrianBicycleEquationsSubMenu = !PedestrianBicycleEquationsSubMenu));
            __builder.AddAttribute(805, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(806, "\r\n                Pedestrian and Bicycle Equations ");
                __builder2.OpenElement(807, "span");
                __builder2.AddAttribute(808, "b-tkmrmdhir9");
                __builder2.AddContent(809, PedestrianBicycleEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Nine rows: three speed calculators, three velocity calculators, the horizontal and
            // vertical speed rows, and ProjectionEfficiency last.
            if (PedestrianBicycleEquationsSubMenu == true)
            {
            __builder.OpenElement(810, "div");
            __builder.AddAttribute(811, "class", "nav-item ");
            __builder.AddAttribute(812, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(813);
            __builder.AddComponentParameter(814, "class", "nav-link");
            __builder.AddComponentParameter(815, "href", "javascript:void(0)");
            __builder.AddComponentParameter(816, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedAngle>("Speed Angle")));
            __builder.AddAttribute(817, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(818, "\r\n                        Speed Angle\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(819, "\r\n                ");
            __builder.OpenElement(820, "div");
            __builder.AddAttribute(821, "class", "nav-item ");
            __builder.AddAttribute(822, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(823);
            __builder.AddComponentParameter(824, "class", "nav-link");
            __builder.AddComponentParameter(825, "href", "javascript:void(0)");
            __builder.AddComponentParameter(826, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedMaximum>("Maximum Speed")));
            __builder.AddAttribute(827, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(828, "\r\n                        Maximum Speed\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(829, "\r\n                ");
            __builder.OpenElement(830, "div");
            __builder.AddAttribute(831, "class", "nav-item ");
            __builder.AddAttribute(832, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(833);
            __builder.AddComponentParameter(834, "class", "nav-link");
            __builder.AddComponentParameter(835, "href", "javascript:void(0)");
            __builder.AddComponentParameter(836, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedMinimum>("Minimum Speed")));
            __builder.AddAttribute(837, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(838, "\r\n                        Minimum Speed\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(839, "\r\n                ");
            __builder.OpenElement(840, "div");
            __builder.AddAttribute(841, "class", "nav-item ");
            __builder.AddAttribute(842, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(843);
            __builder.AddComponentParameter(844, "class", "nav-link");
            __builder.AddComponentParameter(845, "href", "javascript:void(0)");
            __builder.AddComponentParameter(846, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityAngle>("Velocity from Angle")));
            __builder.AddAttribute(847, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(848, "\r\n                        Velocity from Angle\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(849, "\r\n                ");
            __builder.OpenElement(850, "div");
            __builder.AddAttribute(851, "class", "nav-item ");
            __builder.AddAttribute(852, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(853);
            __builder.AddComponentParameter(854, "class", "nav-link");
            __builder.AddComponentParameter(855, "href", "javascript:void(0)");
            __builder.AddComponentParameter(856, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityMaximum>("Maximum Velocity")));
            __builder.AddAttribute(857, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(858, "\r\n                        Maximum Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(859, "\r\n                ");
            __builder.OpenElement(860, "div");
            __builder.AddAttribute(861, "class", "nav-item ");
            __builder.AddAttribute(862, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(863);
            __builder.AddComponentParameter(864, "class", "nav-link");
            __builder.AddComponentParameter(865, "href", "javascript:void(0)");
            __builder.AddComponentParameter(866, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<VelocityMinimum>("Minimum Velocity")));
            __builder.AddAttribute(867, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(868, "\r\n                        Minimum Velocity\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(869, "\r\n                ");
            __builder.OpenElement(870, "div");
            __builder.AddAttribute(871, "class", "nav-item ");
            __builder.AddAttribute(872, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(873);
            __builder.AddComponentParameter(874, "class", "nav-link");
            __builder.AddComponentParameter(875, "href", "javascript:void(0)");
            __builder.AddComponentParameter(876, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedHorizontal>("Horizontal Speed")));
            __builder.AddAttribute(877, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(878, "\r\n                        Horizontal Speed\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(879, "\r\n                ");
            __builder.OpenElement(880, "div");
            __builder.AddAttribute(881, "class", "nav-item ");
            __builder.AddAttribute(882, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(883);
            __builder.AddComponentParameter(884, "class", "nav-link");
            __builder.AddComponentParameter(885, "href", "javascript:void(0)");
            __builder.AddComponentParameter(886, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedVertical>("Vertical Speed")));
            __builder.AddAttribute(887, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(888, "\r\n                        Vertical Speed\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(889, "\r\n                ");
            __builder.OpenElement(890, "div");
            __builder.AddAttribute(891, "class", "nav-item ");
            __builder.AddAttribute(892, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(893);
            __builder.AddComponentParameter(894, "class", "nav-link");
            __builder.AddComponentParameter(895, "href", "javascript:void(0)");
            __builder.AddComponentParameter(896, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<ProjectionEfficiency>("Projection Efficiency")));
            __builder.AddAttribute(897, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(898, "\r\n                        Projection Efficiency\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(899, "\r\n\r\n        ");
            __builder.OpenElement(900, "div");
            // Motorcycle group, with class string MotorcycleEquationsString and flag
            // MotorcycleEquationsSubMenu.
            __builder.AddAttribute(901, "class", "nav-item " + MotorcycleEquationsString);
            __builder.AddAttribute(902, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(903);
            __builder.AddComponentParameter(904, "class", "nav-link parent");
            __builder.AddComponentParameter(905, "href", "javascript:void(0)");
            __builder.AddComponentParameter(906, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => MotorcycleEquationsSubMenu = !MotorcycleEquationsSubMenu));
            __builder.AddAttribute(907, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(908, "\r\n                Motorcycle Equations ");
                __builder2.OpenElement(909, "span");
                __builder2.AddAttribute(910, "b-tkmrmdhir9");
                __builder2.AddContent(911, MotorcycleEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Six rows. For the lateral friction and radius pairs, types ending in S go with
            // titles ending in (Speed), and types ending in V with titles ending in (Velocity).
            // LeanAngle and SpeedFromRPM have no partner.
            if (MotorcycleEquationsSubMenu == true)
            {
            __builder.OpenElement(912, "div");
            __builder.AddAttribute(913, "class", "nav-item ");
            __builder.AddAttribute(914, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(915);
            __builder.AddComponentParameter(916, "class", "nav-link");
            __builder.AddComponentParameter(917, "href", "javascript:void(0)");
            __builder.AddComponentParameter(918, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<LateralFrictionEquationS>("Lateral Friction Equation (Speed)")));
            __builder.AddAttribute(919, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(920, "\r\n                        Lateral Friction Equation (Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(921, "\r\n                ");
            __builder.OpenElement(922, "div");
            __builder.AddAttribute(923, "class", "nav-item ");
            __builder.AddAttribute(924, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(925);
            __builder.AddComponentParameter(926, "class", "nav-link");
            __builder.AddComponentParameter(927, "href", "javascript:void(0)");
            __builder.AddComponentParameter(928, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<LateralFrictionEquationV>("Lateral Friction Equation (Velocity)")));
            __builder.AddAttribute(929, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(930, "\r\n                        Lateral Friction Equation (Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(931, "\r\n                ");
            __builder.OpenElement(932, "div");
            __builder.AddAttribute(933, "class", "nav-item ");
            __builder.AddAttribute(934, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(935);
            __builder.AddComponentParameter(936, "class", "nav-link");
            __builder.AddComponentParameter(937, "href", "javascript:void(0)");
            __builder.AddComponentParameter(938, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<LeanAngle>("Lean Angle")));
            __builder.AddAttribute(939, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(940, "\r\n                        Lean Angle\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(941, "\r\n                ");
            __builder.OpenElement(942, "div");
            __builder.AddAttribute(943, "class", "nav-item ");
            __builder.AddAttribute(944, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(945);
            __builder.AddComponentParameter(946, "class", "nav-link");
            __builder.AddComponentParameter(947, "href", "javascript:void(0)");
            __builder.AddComponentParameter(948, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<RadiusToNegotiateS>("Radius to Negotiate (Speed)")));
            __builder.AddAttribute(949, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(950, "\r\n                        Radius to Negotiate (Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(951, "\r\n                ");
            __builder.OpenElement(952, "div");
            __builder.AddAttribute(953, "class", "nav-item ");
            __builder.AddAttribute(954, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(955);
            __builder.AddComponentParameter(956, "class", "nav-link");
            __builder.AddComponentParameter(957, "href", "javascript:void(0)");
            __builder.AddComponentParameter(958, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<RadiusToNegotiateV>("Radius to Negotiate (Velocity)")));
            __builder.AddAttribute(959, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(960, "\r\n                        Radius to Negotiate (Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(961, "\r\n                ");
            __builder.OpenElement(962, "div");
            __builder.AddAttribute(963, "class", "nav-item ");
            __builder.AddAttribute(964, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(965);
            __builder.AddComponentParameter(966, "class", "nav-link");
            __builder.AddComponentParameter(967, "href", "javascript:void(0)");
            __builder.AddComponentParameter(968, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedFromRPM>("Speed from RPM")));
            __builder.AddAttribute(969, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(970, "\r\n                        Speed from RPM\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(971, "\r\n\r\n        ");
            __builder.OpenElement(972, "div");
            // Momentum group, with class string MomentumString and flag MomentumSubMenu.
            __builder.AddAttribute(973, "class", "nav-item " + MomentumString);
            __builder.AddAttribute(974, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(975);
            __builder.AddComponentParameter(976, "class", "nav-link parent");
            __builder.AddComponentParameter(977, "href", "javascript:void(0)");
            __builder.AddComponentParameter(978, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => MomentumSubMenu = !MomentumSubMenu));
            __builder.AddAttribute(979, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(980, "\r\n                Momentum ");
                __builder2.OpenElement(981, "span");
                __builder2.AddAttribute(982, "b-tkmrmdhir9");
                __builder2.AddContent(983, MomentumSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Four rows: the general momentum speed and velocity pair, InlineMomentum, and
            // ThreeSixtyMomentumCombined.
            if (MomentumSubMenu == true)
            {
            __builder.OpenElement(984, "div");
            __builder.AddAttribute(985, "class", "nav-item ");
            __builder.AddAttribute(986, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(987);
            __builder.AddComponentParameter(988, "class", "nav-link");
            __builder.AddComponentParameter(989, "href", "javascript:void(0)");
            __builder.AddComponentParameter(990, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<GeneralMomentumS>("General Momentum (Speed)")));
            __builder.AddAttribute(991, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(992, "\r\n                        General Momentum (Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(993, "\r\n                ");
            __builder.OpenElement(994, "div");
            __builder.AddAttribute(995, "class", "nav-item ");
            __builder.AddAttribute(996, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(997);
            __builder.AddComponentParameter(998, "class", "nav-link");
            __builder.AddComponentParameter(999, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1000, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<GeneralMomentumV>("General Momentum (Velocity)")));
            __builder.AddAttribute(1001, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1002, "\r\n                        General Momentum (Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1003, "\r\n                ");
            __builder.OpenElement(1004, "div");
            __builder.AddAttribute(1005, "class", "nav-item ");
            __builder.AddAttribute(1006, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1007);
            __builder.AddComponentParameter(1008, "class", "nav-link");
            __builder.AddComponentParameter(1009, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1010, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<InlineMomentum>("Inline Momentum")));
            __builder.AddAttribute(1011, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1012, "\r\n                        Inline Momentum\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1013, "\r\n                ");
            __builder.OpenElement(1014, "div");
            __builder.AddAttribute(1015, "class", "nav-item ");
            __builder.AddAttribute(1016, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1017);
            __builder.AddComponentParameter(1018, "class", "nav-link");
            __builder.AddComponentParameter(1019, "href", "javascript:void(0)");
            // The title and the label both contain a degree sign. Both literals must be edited
            // together to keep the tab title and the menu text the same.
            __builder.AddComponentParameter(1020, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<ThreeSixtyMomentumCombined>("360° Momentum")));
            __builder.AddAttribute(1021, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1022, "\r\n                        360° Momentum\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1023, "\r\n\r\n        ");
            __builder.OpenElement(1024, "div");
            // Change in Velocity/Speed Scalar group, with class string
            // ChangeVelocitySpeedScalarEquationsString and flag
            // ChangeVelocitySpeedScalarEquationsSubMenu.
            __builder.AddAttribute(1025, "class", "nav-item " + ChangeVelocitySpeedScalarEquationsString);
            __builder.AddAttribute(1026, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1027);
            __builder.AddComponentParameter(1028, "class", "nav-link parent");
            __builder.AddComponentParameter(1029, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1030, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ChangeVelocitySpeedScalarEquationsSubMenu = !ChangeVelocitySpeedScalarEquationsSubMenu));
            __builder.AddAttribute(1031, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1032, "\r\n                Change in Velocity/Speed Scalar Equations ");
                __builder2.OpenElement(1033, "span");
                __builder2.AddAttribute(1034, "b-tkmrmdhir9");
                __builder2.AddContent(1035, ChangeVelocitySpeedScalarEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Six rows mixing CyneNia and Delta-S calculators. The two vehicle 1 rows come first.
            // The Delta-S vehicle 2 speed row comes before the two CyneNia vehicle 2 rows, and the
            // Delta-S vehicle 2 velocity row comes after them.
            if (ChangeVelocitySpeedScalarEquationsSubMenu == true)
            {
            __builder.OpenElement(1036, "div");
            __builder.AddAttribute(1037, "class", "nav-item ");
            __builder.AddAttribute(1038, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1039);
            __builder.AddComponentParameter(1040, "class", "nav-link");
            __builder.AddComponentParameter(1041, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1042, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CyneNia1>("CyneNia Vehicle 1")));
            __builder.AddAttribute(1043, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1044, "\r\n                        CyneNia Vehicle 1\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1045, "\r\n                ");
            __builder.OpenElement(1046, "div");
            __builder.AddAttribute(1047, "class", "nav-item ");
            __builder.AddAttribute(1048, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1049);
            __builder.AddComponentParameter(1050, "class", "nav-link");
            __builder.AddComponentParameter(1051, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1052, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DeltaS1>("Delta-S Vehicle 1")));
            __builder.AddAttribute(1053, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1054, "\r\n                        Delta-S Vehicle 1\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1055, "\r\n                ");
            __builder.OpenElement(1056, "div");
            __builder.AddAttribute(1057, "class", "nav-item ");
            __builder.AddAttribute(1058, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1059);
            __builder.AddComponentParameter(1060, "class", "nav-link");
            __builder.AddComponentParameter(1061, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1062, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DeltaS2S>("Delta-S Vehicle 2 (from Speed)")));
            __builder.AddAttribute(1063, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1064, "\r\n                        Delta-S Vehicle 2 (from Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1065, "\r\n                ");
            __builder.OpenElement(1066, "div");
            __builder.AddAttribute(1067, "class", "nav-item ");
            __builder.AddAttribute(1068, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1069);
            __builder.AddComponentParameter(1070, "class", "nav-link");
            __builder.AddComponentParameter(1071, "href", "javascript:void(0)");
            // CyneNia2V is labelled "from Velocity", and CyneNia2S below it is labelled "from
            // Speed". The type name sets which calculator opens.
            __builder.AddComponentParameter(1072, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CyneNia2V>("CyneNia Vehicle 2 (from Velocity)")));
            __builder.AddAttribute(1073, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1074, "\r\n                        CyneNia Vehicle 2 (from Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1075, "\r\n                ");
            __builder.OpenElement(1076, "div");
            __builder.AddAttribute(1077, "class", "nav-item ");
            __builder.AddAttribute(1078, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1079);
            __builder.AddComponentParameter(1080, "class", "nav-link");
            __builder.AddComponentParameter(1081, "href", "javascript:void(0)");
            // The title "CyneNia Vehicle 2 (from Speed)" is shown under CyneNia2S. It must not be
            // confused with DeltaS2S above, which is titled "Delta-S".
            __builder.AddComponentParameter(1082, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<CyneNia2S>("CyneNia Vehicle 2 (from Speed)")));
            __builder.AddAttribute(1083, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1084, "\r\n                        CyneNia Vehicle 2 (from Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1085, "\r\n                ");
            __builder.OpenElement(1086, "div");
            __builder.AddAttribute(1087, "class", "nav-item ");
            __builder.AddAttribute(1088, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1089);
            __builder.AddComponentParameter(1090, "class", "nav-link");
            __builder.AddComponentParameter(1091, "href", "javascript:void(0)");
            // DeltaS2V is the velocity partner of DeltaS2S, three rows above. The two are not next
            // to each other, so a change to one Delta-S vehicle 2 row should be checked against
            // the other.
            __builder.AddComponentParameter(1092, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<DeltaS2V>("Delta-S Vehicle 2 (from Velocity)")));
            __builder.AddAttribute(1093, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1094, "\r\n                        Delta-S Vehicle 2 (from Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1095, "\r\n\r\n        ");
            __builder.OpenElement(1096, "div");
            // PDOF group, with class string PDOFEquationsString and flag PDOFEquationsSubMenu.
            __builder.AddAttribute(1097, "class", "nav-item " + PDOFEquationsString);
            __builder.AddAttribute(1098, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1099);
            __builder.AddComponentParameter(1100, "class", "nav-link parent");
            __builder.AddComponentParameter(1101, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1102, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => PDOFEquationsSubMenu = !PDOFEquationsSubMenu));
            __builder.AddAttribute(1103, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1104, "\r\n                PDOF Equations ");
                __builder2.OpenElement(1105, "span");
                __builder2.AddAttribute(1106, "b-tkmrmdhir9");
                __builder2.AddContent(1107, PDOFEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Four rows, vehicle 1 then vehicle 2, speed before velocity for each. A type ending
            // in S goes with a title ending in (Speed), and one ending in V with (Velocity).
            if (PDOFEquationsSubMenu == true)
            {
            __builder.OpenElement(1108, "div");
            __builder.AddAttribute(1109, "class", "nav-item ");
            __builder.AddAttribute(1110, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1111);
            __builder.AddComponentParameter(1112, "class", "nav-link");
            __builder.AddComponentParameter(1113, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1114, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<PDOFveh1S>("PDOF Vehicle 1 (Speed)")));
            __builder.AddAttribute(1115, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1116, "\r\n                        PDOF Vehicle 1 (Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1117, "\r\n                ");
            __builder.OpenElement(1118, "div");
            __builder.AddAttribute(1119, "class", "nav-item ");
            __builder.AddAttribute(1120, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1121);
            __builder.AddComponentParameter(1122, "class", "nav-link");
            __builder.AddComponentParameter(1123, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1124, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<PDOFveh1V>("PDOF Vehicle 1 (Velocity)")));
            __builder.AddAttribute(1125, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1126, "\r\n                        PDOF Vehicle 1 (Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1127, "\r\n                ");
            __builder.OpenElement(1128, "div");
            __builder.AddAttribute(1129, "class", "nav-item ");
            __builder.AddAttribute(1130, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1131);
            __builder.AddComponentParameter(1132, "class", "nav-link");
            __builder.AddComponentParameter(1133, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1134, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<PDOFveh2S>("PDOF Vehicle 2 (Speed)")));
            __builder.AddAttribute(1135, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1136, "\r\n                        PDOF Vehicle 2 (Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1137, "\r\n                ");
            __builder.OpenElement(1138, "div");
            __builder.AddAttribute(1139, "class", "nav-item ");
            __builder.AddAttribute(1140, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1141);
            __builder.AddComponentParameter(1142, "class", "nav-link");
            __builder.AddComponentParameter(1143, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1144, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<PDOFveh2V>("PDOF Vehicle 2 (Velocity)")));
            __builder.AddAttribute(1145, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1146, "\r\n                        PDOF Vehicle 2 (Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(1147, "\r\n\r\n        ");
            __builder.OpenElement(1148, "div");
            // Vector Sum Analysis group, with class string VectorAnalysisEquationsString and flag
            // VectorAnalysisEquationsSubMenu.
            __builder.AddAttribute(1149, "class", "nav-item " + VectorAnalysisEquationsString);
            __builder.AddAttribute(1150, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1151);
            __builder.AddComponentParameter(1152, "class", "nav-link parent");
            __builder.AddComponentParameter(1153, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1154, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => VectorAnalysisEquationsSubMenu = !VectorAnalysisEquationsSubMenu));
            __builder.AddAttribute(1155, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1156, "\r\n                Vector Sum Analysis Equations ");
                __builder2.OpenElement(1157, "span");
                __builder2.AddAttribute(1158, "b-tkmrmdhir9");
                __builder2.AddContent(1159, VectorAnalysisEquationsSubMenu ? "-" : "+");
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            // Fifteen rows when open, the most of any group. They follow source order: X and Y
            // momentum for each vehicle, the two resultants, total magnitude, then speeds and
            // further magnitude variants. Speed Vehicle 2 is listed before Speed Vehicle 1.
            if (VectorAnalysisEquationsSubMenu == true)
            {
            __builder.OpenElement(1160, "div");
            __builder.AddAttribute(1161, "class", "nav-item ");
            __builder.AddAttribute(1162, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1163);
            __builder.AddComponentParameter(1164, "class", "nav-link");
            __builder.AddComponentParameter(1165, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1166, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Veh1XMomentum>("Vehicle 1 X-Momentum")));
            __builder.AddAttribute(1167, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1168, "\r\n                        Vehicle 1 X-Momentum\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1169, "\r\n                ");
            __builder.OpenElement(1170, "div");
            __builder.AddAttribute(1171, "class", "nav-item ");
            __builder.AddAttribute(1172, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1173);
            __builder.AddComponentParameter(1174, "class", "nav-link");
            __builder.AddComponentParameter(1175, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1176, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Veh1YMomentum>("Vehicle 1 Y-Momentum")));
            __builder.AddAttribute(1177, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1178, "\r\n                        Vehicle 1 Y-Momentum\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1179, "\r\n                ");
            __builder.OpenElement(1180, "div");
            __builder.AddAttribute(1181, "class", "nav-item ");
            __builder.AddAttribute(1182, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1183);
            __builder.AddComponentParameter(1184, "class", "nav-link");
            __builder.AddComponentParameter(1185, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1186, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Veh2XMomentum>("Vehicle 2 X-Momentum")));
            __builder.AddAttribute(1187, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1188, "\r\n                        Vehicle 2 X-Momentum\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1189, "\r\n                ");
            __builder.OpenElement(1190, "div");
            __builder.AddAttribute(1191, "class", "nav-item ");
            __builder.AddAttribute(1192, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1193);
            __builder.AddComponentParameter(1194, "class", "nav-link");
            __builder.AddComponentParameter(1195, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1196, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<Veh2YMomentum>("Vehicle 2 Y-Momentum")));
            __builder.AddAttribute(1197, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1198, "\r\n                        Vehicle 2 Y-Momentum\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1199, "\r\n                ");
            __builder.OpenElement(1200, "div");
            __builder.AddAttribute(1201, "class", "nav-item ");
            __builder.AddAttribute(1202, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1203);
            __builder.AddComponentParameter(1204, "class", "nav-link");
            __builder.AddComponentParameter(1205, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1206, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<MomentumResultantX>("Momentum Resultant X")));
            __builder.AddAttribute(1207, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1208, "\r\n                        Momentum Resultant X\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1209, "\r\n                ");
            __builder.OpenElement(1210, "div");
            __builder.AddAttribute(1211, "class", "nav-item ");
            __builder.AddAttribute(1212, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1213);
            __builder.AddComponentParameter(1214, "class", "nav-link");
            __builder.AddComponentParameter(1215, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1216, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<MomentumResultantY>("Momentum Resultant Y")));
            __builder.AddAttribute(1217, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1218, "\r\n                        Momentum Resultant Y\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1219, "\r\n                ");
            __builder.OpenElement(1220, "div");
            __builder.AddAttribute(1221, "class", "nav-item ");
            __builder.AddAttribute(1222, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1223);
            __builder.AddComponentParameter(1224, "class", "nav-link");
            __builder.AddComponentParameter(1225, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1226, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitude>("Total Momentum Magnitude")));
            __builder.AddAttribute(1227, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1228, "\r\n                        Total Momentum Magnitude\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1229, "\r\n                ");
            __builder.OpenElement(1230, "div");
            __builder.AddAttribute(1231, "class", "nav-item ");
            __builder.AddAttribute(1232, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1233);
            __builder.AddComponentParameter(1234, "class", "nav-link");
            __builder.AddComponentParameter(1235, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1236, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedVeh2>("Speed Vehicle 2")));
            __builder.AddAttribute(1237, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1238, "\r\n                        Speed Vehicle 2\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1239, "\r\n                ");
            __builder.OpenElement(1240, "div");
            __builder.AddAttribute(1241, "class", "nav-item ");
            __builder.AddAttribute(1242, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1243);
            __builder.AddComponentParameter(1244, "class", "nav-link");
            __builder.AddComponentParameter(1245, "href", "javascript:void(0)");
            // TotalMomentumMagnitude has four further variants in this group, V2V, V2S, V1 and V2.
            // Each is a separate type, and its suffix is repeated in its title. Choosing the wrong
            // one opens a different calculator under an almost identical label.
            __builder.AddComponentParameter(1246, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV2V>("Total Momentum Magnitude V2V")));
            __builder.AddAttribute(1247, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1248, "\r\n                        Total Momentum Magnitude V2V\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1249, "\r\n                ");
            __builder.OpenElement(1250, "div");
            __builder.AddAttribute(1251, "class", "nav-item ");
            __builder.AddAttribute(1252, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1253);
            __builder.AddComponentParameter(1254, "class", "nav-link");
            __builder.AddComponentParameter(1255, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1256, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV2S>("Total Momentum Magnitude V2S")));
            __builder.AddAttribute(1257, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1258, "\r\n                        Total Momentum Magnitude V2S\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1259, "\r\n                ");
            __builder.OpenElement(1260, "div");
            __builder.AddAttribute(1261, "class", "nav-item ");
            __builder.AddAttribute(1262, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1263);
            __builder.AddComponentParameter(1264, "class", "nav-link");
            __builder.AddComponentParameter(1265, "href", "javascript:void(0)");
            // ImpactMomentumV2XV is titled (Velocity), and ImpactMomentumV2XS, on the next row, is
            // titled (Speed). The last letter of each type matches the word in its title's
            // parenthesis.
            __builder.AddComponentParameter(1266, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<ImpactMomentumV2XV>("Impact Momentum V2X (Velocity)")));
            __builder.AddAttribute(1267, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1268, "\r\n                        Impact Momentum V2X (Velocity)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1269, "\r\n                ");
            __builder.OpenElement(1270, "div");
            __builder.AddAttribute(1271, "class", "nav-item ");
            __builder.AddAttribute(1272, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1273);
            __builder.AddComponentParameter(1274, "class", "nav-link");
            __builder.AddComponentParameter(1275, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1276, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<ImpactMomentumV2XS>("Impact Momentum V2X (Speed)")));
            __builder.AddAttribute(1277, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1278, "\r\n                        Impact Momentum V2X (Speed)\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1279, "\r\n                ");
            __builder.OpenElement(1280, "div");
            __builder.AddAttribute(1281, "class", "nav-item ");
            __builder.AddAttribute(1282, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1283);
            __builder.AddComponentParameter(1284, "class", "nav-link");
            __builder.AddComponentParameter(1285, "href", "javascript:void(0)");
            // SpeedVeh1 comes after SpeedVeh2, which appears several rows above. The order on
            // screen follows this source order.
            __builder.AddComponentParameter(1286, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<SpeedVeh1>("Speed Vehicle 1")));
            __builder.AddAttribute(1287, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1288, "\r\n                        Speed Vehicle 1\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1289, "\r\n                ");
            __builder.OpenElement(1290, "div");
            __builder.AddAttribute(1291, "class", "nav-item ");
            __builder.AddAttribute(1292, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1293);
            __builder.AddComponentParameter(1294, "class", "nav-link");
            __builder.AddComponentParameter(1295, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1296, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV1>("Total Momentum Magnitude V1")));
            __builder.AddAttribute(1297, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1298, "\r\n                        Total Momentum Magnitude V1\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(1299, "\r\n                ");
            __builder.OpenElement(1300, "div");
            __builder.AddAttribute(1301, "class", "nav-item ");
            __builder.AddAttribute(1302, "b-tkmrmdhir9");
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Routing.NavLink>(1303);
            __builder.AddComponentParameter(1304, "class", "nav-link");
            __builder.AddComponentParameter(1305, "href", "javascript:void(0)");
            __builder.AddComponentParameter(1306, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => AddNewTab<TotalMomentumMagnitudeV2>("Total Momentum Magnitude V2")));
            __builder.AddAttribute(1307, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(1308, "\r\n                        Total Momentum Magnitude V2\r\n                    ");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            }
            // Closes the Vector Sum Analysis group div, the last group in the nav.
            __builder.CloseElement();
            // Closes the nav element. After this point only the outer main-nav div remains open.
            __builder.CloseElement();
            // Closes the outer main-nav div. With this call, every open made in the method has its
            // matching close.
            __builder.CloseElement();
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
